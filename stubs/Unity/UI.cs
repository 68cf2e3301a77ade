// Stands in for Unity UI (UnityEngine.UI) and its pointer data (UnityEngine.EventSystems): the UI
// components as MonoBehaviours holding what the game reads and writes; no rendering or raycasts,
// the host and tests click buttons and drag scroll views directly.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>The pointer's current screen position.</summary>
        public Vector2 position { get; set; }

        /// <summary>How far the pointer moved on the screen since the last event.</summary>
        public Vector2 delta { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>Stand-in: a player's tap; ignored unless active in the hierarchy, enabled and interactable.</summary>
        public void Click()
        {
            if (gameObject.activeInHierarchy && enabled && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    /// <summary>
    /// Content larger than the view scrolls by drags, clamped at the ends: normalizedPosition (0..1
    /// on each axis; x 0 is the left end, y 0 the bottom) places the content inside the view. One
    /// canvas unit is one screen pixel here.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        private Vector2 position;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return position; }
            set
            {
                position = value;
                PlaceContent();
            }
        }

        protected virtual void Start()
        {
            PlaceContent();
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        /// <summary>Moves the content with the pointer, kept inside the view.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            var range = ScrollRange();
            if (range.x > 0f)
            {
                position.x = Mathf.Clamp(position.x - eventData.delta.x / range.x, 0f, 1f);
            }
            if (range.y > 0f)
            {
                position.y = Mathf.Clamp(position.y - eventData.delta.y / range.y, 0f, 1f);
            }
            PlaceContent();
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        // How far the content can move: its size less the view's (the scroll view's own rect, or
        // the screen when that rect has no size).
        private Vector2 ScrollRange()
        {
            var view = transform is RectTransform rect ? rect.sizeDelta : Vector2.zero;
            var viewWidth = view.x > 0f ? view.x : Screen.width;
            var viewHeight = view.y > 0f ? view.y : Screen.height;
            var size = ContentSize();
            return new Vector2(Mathf.Max(size.x - viewWidth, 0f), Mathf.Max(size.y - viewHeight, 0f));
        }

        // The content's size. Pages in a row (children with a LayoutElement) are laid out side by
        // side from the left, each as wide as it prefers, and the content fits around them.
        private Vector2 ContentSize()
        {
            if (m_Content == null)
            {
                return Vector2.zero;
            }
            var pages = new List<RectTransform>();
            var row = 0f;
            for (var i = 0; i < m_Content.childCount; i++)
            {
                var page = m_Content.GetChild(i) as RectTransform;
                var element = page == null ? null : page.GetComponent<LayoutElement>();
                if (element != null && page.gameObject.activeSelf && element.preferredWidth > 0f)
                {
                    page.sizeDelta = new Vector2(element.preferredWidth, page.sizeDelta.y);
                    pages.Add(page);
                    row += element.preferredWidth;
                }
            }
            if (pages.Count > 0)
            {
                m_Content.sizeDelta = new Vector2(row, m_Content.sizeDelta.y);
                var left = -row / 2f;
                foreach (var page in pages)
                {
                    page.anchoredPosition = new Vector2(left + page.sizeDelta.x / 2f, page.anchoredPosition.y);
                    left += page.sizeDelta.x;
                }
            }
            return m_Content.sizeDelta;
        }

        // Both rects are centred on their anchors: at 0 the content's left (bottom) edge meets the
        // view's, at 1 its right (top) edge does.
        private void PlaceContent()
        {
            if (m_Content == null)
            {
                return;
            }
            var range = ScrollRange();
            m_Content.anchoredPosition = new Vector2(range.x * (0.5f - position.x), range.y * (0.5f - position.y));
        }
    }
}
