// Stands in for Unity's Transform and RectTransform: the parent/child tree of GameObjects with
// positions (unrotated; a world position is the sum of the local ones up the tree). A
// RectTransform's pivot and anchors are at its centre, so anchoredPosition is localPosition's x, y.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Moves this under parent (null: a root) as its last child. worldPositionStays keeps the world
        /// position, else the local one. Becoming active or inactive in the hierarchy sends
        /// Awake/OnEnable or OnDisable.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == this.parent)
            {
                return;
            }
            for (var p = parent; p != null; p = p.parent)
            {
                if (p == this)
                {
                    return;
                }
            }
            var before = gameObject.activeInHierarchy;
            var world = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            EngineLoop.ActiveChanged(gameObject, before);
        }

        // Links a clone's transform under its parent without sending anything.
        internal void Link(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
        }

        // Puts replacement (a RectTransform) in this one's place in the object and the tree.
        internal void ReplaceWith(Transform replacement)
        {
            replacement.gameObject = gameObject;
            replacement.CopyFrom(this);
            replacement.parent = parent;
            if (parent != null)
            {
                parent.children[parent.children.IndexOf(this)] = replacement;
            }
            foreach (var child in children)
            {
                child.parent = replacement;
            }
            replacement.children.AddRange(children);
            gameObject.components[0] = replacement;
            EngineLoop.Components[EngineLoop.Components.IndexOf(this)] = replacement;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>Position of the pivot (the centre) relative to the anchors (the parent's centre).</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }

        /// <summary>The lower left corner relative to the anchors; setting it keeps offsetMax.</summary>
        public Vector2 offsetMin
        {
            get { return anchoredPosition - sizeDelta * 0.5f; }
            set
            {
                var max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = (max + value) * 0.5f;
            }
        }

        /// <summary>The upper right corner relative to the anchors; setting it keeps offsetMin.</summary>
        public Vector2 offsetMax
        {
            get { return anchoredPosition + sizeDelta * 0.5f; }
            set
            {
                var min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = (min + value) * 0.5f;
            }
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform rect)
            {
                sizeDelta = rect.sizeDelta;
            }
        }
    }
}
