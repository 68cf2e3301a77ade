/*
 * Turns a horizontal ScrollRect into a pager whose pages sit at evenly spaced normalized x
 * positions, index × 1/(sceneCount − 1). Drags move the content freely. On release a page is
 * chosen with a bias toward the drag direction, and Update then eases normalizedPosition toward
 * that page each frame. NextPage, PrevPage and ChangePage set the same target without a drag, and
 * ChangePageCallback receives the chosen index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fill
{
    /// <summary>
    /// ページめくりができるスクロールビュー
    /// </summary>
    public class ScrollRectSnap : ScrollRect
    {
        [SerializeField] private LayoutElement[] sceneElements;
        [SerializeField] private CanvasScaler canvasScaler;
        
        /// <summary>
        /// ChangePage and OnEndDrag both invoke this, OnEndDrag even when the drag ends on the
        /// starting page.
        /// </summary>
        public System.Action<int> ChangePageCallback { get; set; }

        //スナップ機能の動きを滑らか程度を調整
        private const float smooth = 10f;

        //ドラッグ操作中か
        private bool dragging;

        //スナップ移動先の位置
        private Vector2 targetPosition;

        //1シーン当たりのスクロールバー横位置
        private float perScene; 
	    
        //ドラッグ開始位置
        private float dragBeginPosition;

        //ドラッグ開始ページ
        private int dragBegintIndex;

        public int sceneCount
        {
            get { return sceneElements.Length; }
        }

        protected override void Start()
        {
            base.Start();
            
            //スナップ移動先の位置初期化
            perScene = 1 / (float)(sceneCount - 1);
            // Starts on the page that GameManager stores and jumps straight there without easing.
            // It then resets the stored index to 0, so later openings start at the first page.
            ChangePage(Belravio.Singleton<GameManager>.Instance.MainPageIndex);
            normalizedPosition = targetPosition;

            Belravio.Singleton<GameManager>.Instance.MainPageIndex = 0;

            foreach (var sceneElement in sceneElements)
            {
                // Each page is as wide as the canvas reference resolution, so one page fills the
                // reference screen width.
                sceneElement.preferredWidth = canvasScaler.referenceResolution.x;
            }
        }

        private void Update()
        {
            //ドラッグ操作中じゃないかつ移動先の座標にスクロールバーの位置が無い場合、
            if(!dragging && normalizedPosition != targetPosition)
            {
                // Lerp only approaches the target, so within 0.002 the position is set exactly to
                // stop the easing. Each frame covers smooth × deltaTime of the gap, about a sixth
                // at 60 fps.
                if(Vector2.Distance(normalizedPosition, targetPosition) > 0.002f)
                {
                    //指定の位置を現在位置と移動先に合わせる
                    normalizedPosition = Vector2.Lerp(normalizedPosition, targetPosition, smooth * Time.deltaTime);
                }
                else
                {
                    normalizedPosition = targetPosition;
                }
            }
        }

        public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            //ドラッグ開始位置を保持
            dragBeginPosition = normalizedPosition.x;
            // The nearest page, even when the drag begins partway between pages.
            dragBegintIndex = GetPageIndex();
            // Stops Update from pulling the content while the finger moves it.
            dragging = true;
        }

        public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            //一番近い位置のインデックスによって移動先の値を変える。
            int snapSceneIndex = GetSnapSceneIndex();
            targetPosition = GetSnapPosition(snapSceneIndex);
            dragging = false;

            // The slide sound plays only when the drag ends on a different page than it began on.
            if (dragBegintIndex != snapSceneIndex)
            {
                //ページをめくる音
                Belravio.Singleton<SoundManager>.Instance.PlaySE("se_slide");
            }
            
            //現在のインデックスを返す	
            if (ChangePageCallback != null)
            {
                ChangePageCallback(snapSceneIndex);
            }
        }

        /// <summary>
        /// 次のページへ
        /// </summary>
        public void NextPage()
        {
            // Rounds from the current position plus one page. From x = 0.32 with four pages
            // (perScene 0.333) this gives round(1.96) = 2, and the clamp keeps the last page from
            // going further.
            int index;

            //移動することによって、１シーンのスクロールバーの位置を超える場合
            index = Mathf.RoundToInt((normalizedPosition.x + perScene) / perScene);

            //indexを整理
            index = Mathf.Clamp(index, 0, sceneCount - 1);

            //ページ変更
            ChangePage(index);
        }

        /// <summary>
        /// 前のページへ
        /// </summary>
        public void PrevPage()
        {
            int index;

            //移動することによって、１シーンのスクロールバーの位置を超える場合
            index = Mathf.RoundToInt((normalizedPosition.x + perScene * -1.0f) / perScene);

            //indexを整理
            index = Mathf.Clamp(index, 0, sceneCount - 1);

            //ページ変更
            ChangePage(index);
        }

        /// <summary>
        /// 指定のページへ移動
        /// </summary>
        /// <param name="index">Index.</param>
        public void ChangePage(int index)
        {
            //ターゲット先の位置を指定
            targetPosition = GetSnapPosition(index);

            //現在のページが変更
            if (ChangePageCallback != null)
            {
                ChangePageCallback(index);
            }
        }

        /// <summary>
        /// 現在のページを返してくる
        /// </summary>
        /// <returns>The page index.</returns>
        public int GetPageIndex()
        {
            // Gives the nearest page. With four pages, x = 0.6 gives round(1.8) = 2.
            int index = Mathf.RoundToInt(normalizedPosition.x / perScene);
            index = Mathf.Clamp(index, 0, sceneCount - 1);

            return index;
        }

        /// <summary>
        /// スナップするシーンのインデックスを返す
        /// </summary>
        /// <returns>The snap scene index.</returns>
        private int GetSnapSceneIndex()
        {
            float correction;

            // A drag that raised x, or left it unchanged, adds 0.35 of a page before rounding, and
            // one that lowered x subtracts it. Starting on page 1 (x 0.333, perScene 0.333) and
            // releasing at x 0.4 gives round((0.4 + 0.117) / 0.333) = round(1.55) = 2. A drag of
            // just over 0.15 of a page therefore turns it.
            if (dragBeginPosition - normalizedPosition.x <= 0.0f)
            {
                correction = perScene * 0.35f;
            }
            else
            {
                correction = perScene * 0.35f * -1.0f;
            }

            //一番近い位置のインデックス計算し返す(画面の35%ほどドラッグしな場合は前ページに戻る)
            int index = Mathf.RoundToInt((normalizedPosition.x + correction) / perScene);
            index = Mathf.Clamp(index, 0, sceneCount - 1);
            return index;
        }

        //指定のインデックスのsnap座標を返す
        private Vector2 GetSnapPosition(int index)
        {
            // Keeps the current y, so only the horizontal position snaps.
            return new Vector2(index * perScene, normalizedPosition.y);
        }
    }
}
