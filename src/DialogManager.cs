/*
 * Acts as a persistent singleton that builds every dialog from a prefab, parents it under the
 * normal or top-most container, and drives two black backdrops. Awake publishes Instance and keeps
 * the object across scene loads; Start gives the particle system the effect layer and hides the
 * normal backdrop. Complete, review and daily bonus dialogs fade the normal backdrop in when shown
 * and out when they close, each through its own callback or observable. ResultDialogCount tracks
 * open hint-get and review dialogs: hint dialogs decrement it on destruction, review dialogs on
 * hide.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using fill;
using Version = fill.Version;

public class DialogManager : MonoBehaviour
{
    [SerializeField]
    private Transform dialogContainer;

    [SerializeField]
    private Transform dialogContainerTopMost;

    [SerializeField]
    private Image blackBackGround;

    [SerializeField]
    private Image blackBackGroundTopMost;

    [SerializeField]
    private RectTransform effectLayer;

    [SerializeField]
    private GameObject completeDialogPrefab;

    [SerializeField]
    private GameObject completeNoAdsDialogPrefab;

    [SerializeField]
    private GameObject infoDilaogPrefab;

    [SerializeField]
    private GameObject hintGetDialogPrefab;

    [SerializeField]
    private GameObject shopDialogPrefab;

    [SerializeField]
    private GameObject dailybonusDialogPrefab;

    [SerializeField]
    private GameObject reviewDialogPrefab;

    [SerializeField]
    private GameObject updateInfoDialogPrefab;

    [SerializeField]
    private UIParticleSystem uiParticleSystem;

    private int bgCount;

    /// <summary>
    /// Backdrop fade-in seconds, editable in the inspector; fadeOutduration below is its fade-out
    /// counterpart.
    /// </summary>
    [SerializeField]
    private float fadeInDuration = 0.4f;

    [SerializeField]
    private float fadeOutduration = 0.2f;

    /// <summary>
    /// Assigned in Awake; a later instance's Awake overwrites it.
    /// </summary>
    public static DialogManager Instance { get; private set; }

    /// <summary>
    /// Number of hint-get and review dialogs shown and not yet gone; zero means none is pending.
    /// </summary>
    public int ResultDialogCount { get; private set; }

    public RectTransform EffectLayer { get { return effectLayer; } }

    private void Awake()
    {
        Instance = this;
        // Keeps this GameObject alive across scene loads, such as the main-scene load started by
        // the complete dialog's home button.
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        uiParticleSystem.Parent = effectLayer;
        // Only the normal backdrop is reset to alpha 0 and deactivated here; the top-most one
        // keeps its scene state.
        HideBlackBackGround(false);
    }

    public CompleteDialogController ShowCompleteDialog(System.Action onNext, bool hasResultDialog)
    {
        return ShowCompleteDialog(completeDialogPrefab, CompleteDialogController.CompleteDialogType.Ads, hasResultDialog, onNext);
    }

    public CompleteDialogController ShowCompleteNoAdsDialog(System.Action onNext, bool hasResultDialog)
    {
        return ShowCompleteDialog(completeNoAdsDialogPrefab, CompleteDialogController.CompleteDialogType.NoAds, hasResultDialog, onNext);
    }

    /// <summary>
    /// Every setting is applied before controller.Show, because Show reads PendingAds to decide
    /// whether to disable the buttons.
    /// </summary>
    private CompleteDialogController ShowCompleteDialog(GameObject compelteDialogPrefab,
        CompleteDialogController.CompleteDialogType type, bool hasResultDialog, Action onNext)
    {
        FadeInBlackBackGround(false);
        var go = Instantiate(compelteDialogPrefab);
        // With worldPositionStays false, the dialog keeps its prefab local layout under the
        // container.
        go.transform.SetParent(dialogContainer, false);
        var controller = go.GetComponent<CompleteDialogController>();
        controller.type = type;
        // A pending review or hint dialog holds back both the ad and the buttons.
        controller.PendingAds = hasResultDialog;
        var gm = fill.GameManager.Instance;
        // Stage info comes from GameManager's current play stage, the same source the share button
        // uses.
        controller.SetStageInfo(gm.PlayStageMode, gm.PlayStageLevel, gm.PlayStageNumber);
        controller.OnNext += onNext;
        // Home and next both raise OnClose, so either one fades the normal backdrop out.
        controller.OnClose += OnDialogClose;
        controller.Show();

        return controller;
    }

    public HintGetDialogController ShowHintGetIconDialog(int hint)
    {
        // Counted before the dialog exists; the decrement is tied to the GameObject's destruction,
        // which the dialog's OK button triggers.
        ResultDialogCount++;
        var go = Instantiate(hintGetDialogPrefab);
        go.OnDestroyAsObservable()
            .Subscribe(_ =>
            {
                ResultDialogCount--;
            });
        var controller = go.GetComponent<HintGetDialogController>();
        controller.TitleText.text = TextManager.Instance[TextData.hint_add_icon_title];
        // Shows the added amount with a plus sign, so hint 3 reads "+3".
        controller.CountText.text = string.Format("+{0}", hint);
        go.transform.SetParent(dialogContainer, false);
        controller.Show();
        return controller;
    }

    /// <summary>
    /// Neither touches the backdrop nor calls a show method; the caller gets the controller to
    /// drive it.
    /// </summary>
    public ShopDialog ShowShopDialog()
    {
        var go = Instantiate(shopDialogPrefab);
        go.transform.SetParent(dialogContainer, false);
        var controller = go.GetComponent<ShopDialog>();
        return controller;
    }

    /// <summary>
    /// An empty message hides the message text, and top selects the top-most container; the
    /// backdrop is left alone in both cases.
    /// </summary>
    public InfoDialog ShowInfoDialog(string title, string message = "", bool top = false)
    {
        var go = Instantiate(infoDilaogPrefab);
        var infoDialog = go.GetComponent<InfoDialog>();
        infoDialog
            .SetTitle(title)
            .SetMessage(message)
            .SetDialogType(InfoDialog.DialogType.OKOnly);

        if (top)
        {
            go.transform.SetParent(dialogContainerTopMost, false);
        }
        else
        {
            go.transform.SetParent(dialogContainer, false);
        }
        return infoDialog;
    }

    public void ShowInfoHintAddDialog(int before, int after)
    {
        var textManager = TextManager.Instance;
        // The body is formatted with the hint counts before and after, passed to the text entry in
        // that order.
        ShowInfoDialog(
            textManager[TextData.hint_add_title],
            textManager.GetFormat(TextData.hint_add_body, before, after));
    }

    public void ShowInfoFailMovieHintbySkipDialog()
    {
        var textManager = TextManager.Instance;
        ShowInfoDialog(
            textManager[TextData.sorry_title],
            textManager.GetText(TextData.fail_movie_hint_by_skip));
    }


    public void ShowInfoFailMovieHintByNoStockDialog()
    {
        var textManager = TextManager.Instance;
        ShowInfoDialog(
            textManager[TextData.sorry_title],
            textManager.GetText(TextData.fail_movie_hint_by_no_stock));
    }


    public void ShowDailyBonusDialog(int dayOfSeven)
    {
        // The backdrop fades in now and fades out only when the dialog's OK button is clicked.
        FadeInBlackBackGround(false);
        var go = Instantiate(dailybonusDialogPrefab);
        var controller = go.GetComponent<DailyBonusDialog>();

        controller.OnOkClickAsObservable().
        Subscribe(_ =>
        {
            FadeOutBlackBackGround(false);
        });

        controller.SetDay(dayOfSeven);
        go.transform.SetParent(dialogContainer, false);
    }

    public ReviewDialogController ShowReviewDialog()
    {
        // Unlike hint dialogs, the count and backdrop here follow the review dialog's hide event,
        // not its destruction.
        ResultDialogCount++;
        FadeInBlackBackGround();
        var go = Instantiate(reviewDialogPrefab);
        var controller = go.GetComponent<ReviewDialogController>();
        controller.OnDialogHideAObservable()
            .Subscribe(_ =>
                {
                    ResultDialogCount--;
                    FadeOutBlackBackGround();
                });
        go.transform.SetParent(dialogContainer, false);
        return controller;
    }

    public GameObject ShowUpdateInfoDialog()
    {
        var go = Instantiate(updateInfoDialogPrefab);
        var controller = go.GetComponent<UpdateInfoDialogController>();
        var tm = TextManager.Instance;
        // This fixed text shows 5, the same amount UpdateInfoCommand adds as UpdateBonusHintCount,
        // so the two change together.
        controller.CountText.text = "+5";
        controller.TitleText.text = tm[TextData.update_thanks_dialog_title];
        controller.MessageText.text = tm[TextData.update_thanks_dialog_message];

        go.transform.SetParent(dialogContainer, false);
        controller.Show();
        // Returns the GameObject so the caller can watch its destruction, as UpdateInfoCommand
        // does.
        return go;
    }



    public void ShowParticle(Vector2 screenSpaceStartPoint)
    {
        // The start point is in screen space; CompleteDialogController supplies its star's
        // projected position.
        uiParticleSystem.ScreenSpaceStartPoint = screenSpaceStartPoint;
        uiParticleSystem.Play();
    }

    public void FadeInBlackBackGround(bool isTop = false)
    {
        var bg = isTop ? blackBackGroundTopMost : blackBackGround;
        // A fade-out still running is stopped, so its end doesn't hide the backdrop again.
        bg.DOKill();
        // The fade runs from the current alpha to 1; after HideBlackBackGround that starting alpha
        // is 0.
        bg.SetActive(true);
        bg.DOFade(1, fadeInDuration).SetEase(Ease.OutCubic);
    }

    public void FadeOutBlackBackGround(bool isTop = false)
    {
        var bg = isTop ? blackBackGroundTopMost : blackBackGround;
        // The backdrop is deactivated only after the fade-out ends; a fade-in started during it
        // stops it.
        bg.DOFade(0, fadeOutduration).SetEase(Ease.InCubic)
            .OnComplete(() =>
            {
                HideBlackBackGround(isTop);
            });
    }

    public void HideBlackBackGround(bool isTop = false)
    {
        var bg = isTop ? blackBackGroundTopMost : blackBackGround;
        // Alpha is reset to 0 so the next fade-in starts from fully transparent.
        bg.SetAlpha(0);
        bg.SetActive(false);
    }

    private void OnDialogClose()
    {
        // Always fades the normal backdrop, the one ShowCompleteDialog faded in.
        FadeOutBlackBackGround(false);
    }

}
