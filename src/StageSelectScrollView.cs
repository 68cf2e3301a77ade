/*
 * Builds the stage list and passes cell taps on as stage numbers. Each AddElement call creates one
 * cell from the prefab under the content transform, then sets it up and applies it. Cell clicks
 * are turned into OnCellClickEvent with the clicked stage number.
 */
using System;
using UnityEngine;

public class StageSelectScrollView : MonoBehaviour {
    public static readonly float BannerOffsetYForScrollView = 50f;

    public event Action<int> OnCellClickEvent;

    [SerializeField]
    RectTransform scrollRect = null;

    [SerializeField]
    RectTransform content = null;

    [SerializeField]
    GameObject panelStagePrefab;

    public void SetUpBottomSize(bool isBannerAdsShow){
        if (isBannerAdsShow)
        {
            // Lifts the bottom edge by 50 units to leave room for the banner; the left inset stays.
            scrollRect.offsetMin = new Vector2(scrollRect.offsetMin.x, BannerOffsetYForScrollView);
        }
    }

    public void AddElement (StageSelectCell.CellType type, int stageNumber, bool star, bool hint, Color stageColor) {
        GameObject go = Instantiate (panelStagePrefab);
        // Passing false makes the new cell take its layout from the content transform instead of
        // keeping its world position.
        go.transform.SetParent (content, false);
        StageSelectCell panelStage = go.GetComponent<StageSelectCell> ();
        panelStage.OnCellClick += OnCellClick;
        // Must come before Apply, because Apply reads this color for the Clear state.
        panelStage.BgClearColor = stageColor;
        panelStage
            .SetType (type)
            .SetStageNumber (stageNumber)
            .SetHintActive (hint)
            .Apply ();
    }

    /// <summary>
    /// Turns the cell into its stage number; when nothing is subscribed, the click is dropped.
    /// </summary>
    void OnCellClick (StageSelectCell cell) {
        if (OnCellClickEvent != null) {
            OnCellClickEvent (cell.GetStageNUmber ());
        }
    }
}
