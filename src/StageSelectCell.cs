/*
 * Draws one stage cell in one of three states and reports taps on it. Callers chain SetType,
 * SetStageNumber and SetHintActive and then call Apply. The setters only store values, so nothing
 * on screen changes until Apply reads all three and sets the colors, surfaces, icons and label.
 * OnClick ignores locked cells; for any other cell it raises OnCellClick with the cell itself and
 * then plays the select sound.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSelectCell : MonoBehaviour {
    /// <summary>
    /// Raised only from OnClick, and never for a cell whose type is Lock.
    /// </summary>
    public event Action<StageSelectCell> OnCellClick;


    [SerializeField] Color bgLockColor;
    [SerializeField] Color bgOpenColor;
    [SerializeField] Color bgClearColor;
    [SerializeField] Color labelLockColor;
    [SerializeField] Color labeOpenColor;
    [SerializeField] Color labeClearColor;
    [SerializeField] Image backGround = null;
    [SerializeField] GameObject surfaceCleard = null;
    [SerializeField] GameObject surfaceLocked = null;
    [SerializeField] GameObject surfaceOpen = null;
    [SerializeField] GameObject iconActiveStar = null;
    [SerializeField] GameObject iconDisableStar = null;
    [SerializeField] GameObject iconPresent = null;
    [SerializeField] GameObject hintMark = null;
    [SerializeField] Text label = null;

    /// <summary>
    /// Apply reads this color only in the Clear case, so it must be set before Apply to take
    /// effect.
    /// </summary>
    public Color BgClearColor{
      get{
        return bgClearColor;
      }
      set{
        bgClearColor = value;
      }
    }

    int stageNumber = 0;
    bool hintActive = false;

    /// <summary>
    /// Apply's switch has no case for None, so a None cell only gets its label text; every other
    /// object keeps whatever state it had before.
    /// </summary>
    public enum CellType {
        None,
        Lock,
        Open,
        Clear
    }
    [SerializeField]
    CellType cellType = CellType.None;

    /// <summary>
    /// Returns this so the setters can be chained before the closing Apply call.
    /// </summary>
    public StageSelectCell SetType (CellType type) {
        cellType = type;
        return this;
    }

    public StageSelectCell SetStageNumber (int stageNumber) {
        this.stageNumber = stageNumber;
        return this;
    }
    public int GetStageNUmber () {
        return stageNumber;
    }
    public StageSelectCell SetHintActive (bool active) {
        hintActive = active;
        return this;
    }

    public void Apply () {
        label.text = stageNumber.ToString ();

        switch (cellType) {
            case CellType.Lock:
                backGround.color = bgLockColor;
                label.color = labelLockColor;
                iconActiveStar.SetActive (false);
                iconDisableStar.SetActive (false);
                hintMark.SetActive (false);
                // A locked cell with a hint shows the present icon, and the number label is hidden
                // below in its place.
                iconPresent.SetActive (hintActive);

                surfaceCleard.SetActive (false);
                surfaceLocked.SetActive (true);
                surfaceOpen.SetActive (false);

                label.SetActive (!hintActive);
                break;
            case CellType.Open:
                backGround.color = bgOpenColor;
                label.color = labeOpenColor;
                iconActiveStar.SetActive (false);
                iconDisableStar.SetActive (true);
                hintMark.SetActive (hintActive);
                iconPresent.SetActive (false);

                surfaceCleard.SetActive (false);
                surfaceLocked.SetActive (false);
                surfaceOpen.SetActive (true);

                label.SetActive (true);
                break;
            // Clear never sets the label's active state, so the label stays as the prefab or an
            // earlier Apply left it.
            case CellType.Clear:
                backGround.color = bgClearColor;
                label.color = labeClearColor;
                iconActiveStar.SetActive (true);
                iconDisableStar.SetActive (false);
                hintMark.SetActive (false);
                iconPresent.SetActive (false);

                surfaceCleard.SetActive (true);
                surfaceLocked.SetActive (false);
                surfaceOpen.SetActive (false);
                break;
        }

    }

    /// <summary>
    /// The Lock check returns before both the event and the sound, so tapping a locked cell does
    /// nothing at all.
    /// </summary>
    public void OnClick () {

        if (cellType == CellType.Lock)
        {
            return;
        }

        if (OnCellClick != null)
        {
            OnCellClick (this);
        }
        fill.SoundManager.Instance.PlaySE ("se_select");
    }

}
