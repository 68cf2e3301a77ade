using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// One cell of the stage, on the panel prefab with a SpriteRenderer, a BoxCollider2D and the
    /// tag "Panel". It is shown empty (light grey), as a hint (the faded panel colour) or filled
    /// (the panel colour), and plays a short appear and complete animation whose ends report to
    /// GameController as animation events would.
    /// </summary>
    public class Panel : MonoBehaviour
    {
        private static readonly Color EmptyColor = ColorUtil.rgb(230, 230, 230);
        private static readonly float AppearDuration = 0.25f;
        private static readonly float CompleteDuration = 0.3f;

        private SpriteRenderer spriteRenderer;
        private int cellX;
        private int cellY;
        private bool isFilled;
        private bool isHintShown;

        /// <summary>
        /// 1 for the start panel, then the place of this panel in the solution.
        /// </summary>
        public int OrderNum { get; private set; }

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.color = EmptyColor;
        }

        private void Start()
        {
            StartCoroutine(Animate(AppearDuration, t => t, () => GameController.Instance.CallbackFinishStartAnimation()));
        }

        /// <summary>
        /// Set by StageCreator: the grid cell (y grows upwards) and the order in the solution.
        /// </summary>
        internal void SetCell(int x, int y, int orderNum)
        {
            cellX = x;
            cellY = y;
            OrderNum = orderNum;
        }

        public void SetStartPanel(List<Panel> history)
        {
            history.Clear();
            history.Add(this);
            SetFilled(true);
        }

        /// <summary>
        /// The finger entered this panel: a panel already in the history takes the path back to
        /// it; a panel next to the last one joins the path; any other panel changes nothing.
        /// </summary>
        public void UpdatePanel(List<Panel> history, int countPanel, bool isHint)
        {
            int index = history.IndexOf(this);
            if (index >= 0)
            {
                for (int i = history.Count - 1; i > index; --i)
                {
                    history[i].SetFilled(false);
                    history.RemoveAt(i);
                }
                return;
            }

            if (history.Count >= countPanel || !IsNextTo(history[history.Count - 1]))
            {
                return;
            }

            history.Add(this);
            SetFilled(true);
            SoundManager.Instance.PlaySE(SoundConst.SE_DrawPanel);
        }

        /// <summary>
        /// Marks this panel as the hint step after prevPanel; it shows the faded colour while not
        /// filled.
        /// </summary>
        public void ShowHint(Panel prevPanel)
        {
            isHintShown = true;
            SetFilled(isFilled);
        }

        public void CompletePanel()
        {
            // A pop: the panel swells by a fifth and settles back.
            StartCoroutine(Animate(CompleteDuration, t => 1f + 0.2f * Mathf.Sin(t * Mathf.PI),
                () => GameController.Instance.CallbackFinishCompleteAnimation()));
        }

        private bool IsNextTo(Panel panel)
        {
            return Mathf.Abs(cellX - panel.cellX) + Mathf.Abs(cellY - panel.cellY) == 1;
        }

        private void SetFilled(bool filled)
        {
            isFilled = filled;
            var color = GameController.Instance.PanelColor;
            spriteRenderer.color = filled ? color : isHintShown ? ColorUtil.hint(color) : EmptyColor;
        }

        /// <summary>
        /// Scales the panel by scaleAt(time / duration) each frame, then calls onFinish.
        /// </summary>
        private IEnumerator Animate(float duration, System.Func<float, float> scaleAt, System.Action onFinish)
        {
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                SetScale(scaleAt(time / duration));
                yield return null;
            }
            SetScale(scaleAt(1f));
            onFinish();
        }

        private void SetScale(float scale)
        {
            transform.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
