/*
 * Runs a stage-clear dialog that slides in from the left, shows mode, level and stage, and offers
 * home, share and next buttons. Show tweens the panel from its Awake position (-320, 0) to x 0.
 * Only when that tween ends does OnShowComplete fire the star particles, show the rectangle ad
 * (unless remove-ads is owned or PendingAds is set) and subscribe the home and next buttons. Both
 * buttons raise OnClose first; home then destroys at once and loads the main scene, while next
 * raises OnNext and destroys ten frames later.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fill;
using UniRx;

public class CompleteDialogController : MonoBehaviour
{
    public enum CompleteDialogType
    {
        None,
        Ads,
        NoAds,
    }

    [SerializeField]
    private Image clearStar;
    [SerializeField]
    private Text modeText;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text clearText;
    [SerializeField]
    private Button homeButton;
    [SerializeField]
    private Button shareButton;
    [SerializeField]
    private Button nextButton;

    /// <summary>
    /// Length in seconds of the slide-in tween started by Show.
    /// </summary>
    private float fadeInDuration = 0.4f;

    private float fadeOutDuration = 0.2f;

    /// <summary>
    /// Start position set in Awake; Show tweens only x, so y stays 0 throughout.
    /// </summary>
    private static readonly Vector2 positionHide = new Vector2(-320f, 0);

    private static readonly float destinationX = 0;

    /// <summary>
    /// Filled with level and stage, so level 2 stage 15 reads "Level 2 - 15".
    /// </summary>
    public static readonly string LevelInfoformat = "Level {0} - {1}";

    /// <summary>
    /// Public field behind the Type property; DialogManager writes the field directly before Show.
    /// </summary>
    public CompleteDialogType type = CompleteDialogType.None;

    public CompleteDialogType Type { get { return type; } set { type = value; } }

    public float FadeInDuration { get { return fadeInDuration; } set { fadeInDuration = value; } }

    public float FadeOutDuration { get { return fadeOutDuration; } set { fadeOutDuration = value; } }

    public RectTransform RectTransform { get { return transform as RectTransform; } }

    public event Action OnClose;

    public event Action OnNext;

    /// <summary>
    /// True while a review or hint dialog is pending: buttons stay disabled and the rectangle ad
    /// is skipped.
    /// </summary>
    public bool PendingAds { get; set; }

    private void Awake()
    {
        transform.localPosition = positionHide;
    }

    private void Start()
    {
        // Wired in Start, so share works from the first frame unless Interactable(false) is
        // called. The text is built from GameManager's current play stage, not from the values
        // passed to SetStageInfo.
        shareButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                fill.SoundManager.Instance.PlaySE(fill.SoundConst.SE_Select);
                fill.GameManager gm = fill.GameManager.Instance;
                var text = TextManager.Instance.GetFormat(TextData.complete_share_messag,
                    gm.PlayStageMode.GetName(), gm.PlayStageLevel, gm.PlayStageNumber);
                fill.NativePlugin.PostShare(text, "https://share.example/status/100000000000000000/photo/1");
            });
    }


    public void Show()
    {
        if (PendingAds)
        {
            // Nothing in Show turns the buttons back on; only Interactable(true) does.
            Interactable(false);
        }

        // OutBack overshoots past x 0 slightly before settling, and OnShowComplete runs only after
        // it settles.
        RectTransform.DOLocalMoveX(destinationX, fadeInDuration)
            .SetEase(Ease.OutBack)
            .OnComplete(OnShowComplete);
    }

    private void OnShowComplete()
    {
        // The star's world position is projected through the main camera, because ShowParticle
        // expects a screen-space point.
        var screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, clearStar.transform.position);
        DialogManager.Instance.ShowParticle(screenPoint);
        var hasRemoveAds = ItemInfoObject.Instance.HasRemoveAdsItem;
        if (!hasRemoveAds && !PendingAds)
        {
            AdSwitcher.ShowRectangle();
        }

        // Subscribed here rather than in Start, so home and next do nothing while the panel is
        // still sliding in.
        homeButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                if (OnClose != null)
                {
                    OnClose();
                }
                // Hide without wait destroys the dialog at once, before the sound, scene load and
                // banner calls that follow.
                Hide();

                fill.SoundManager.Instance.PlaySE(fill.SoundConst.SE_Select);
                SceneHelper.LoadMainScene();
                AdSwitcher.ShowAndLoadBanner();
            });

        // ThrottleFirst passes the first click and drops any others for one second, so a double
        // tap can't raise OnNext twice during the ten-frame wait.
        nextButton.OnClickAsObservable()
            .ThrottleFirst(TimeSpan.FromSeconds(1))
            .Subscribe(_ => 
                {
                    if (OnClose != null)
                    {
                        OnClose();
                    }

                    if (OnNext != null)
                    {
                        OnNext();
                    }
                    Hide(true);
                });
    }



    /// <summary>
    /// ダイアログを消す
    /// </summary>
    /// <param name="wait">10フレーム待ってから消す</param>
    public void Hide(bool wait = false)
    {
        AdSwitcher.HideRectangle();

        if (!wait)
        {
            Destroy(this.gameObject);
            return;
        }

        // AddTo(this) ties the timer to this component, so the timer is disposed if the object is
        // destroyed before the ten frames pass.
        Observable.TimerFrame(10)
                    .Subscribe(_ =>
                    {
                        Destroy(this.gameObject);

                    })
                    .AddTo(this);
    }

    public void SetStageInfo(fill.StageMode mode, int level, int stage)
    {
        modeText.text = mode.GetName();
        levelText.text = string.Format(LevelInfoformat, level, stage);
        // The same colour, picked from mode and level, goes to both the clear text and the level
        // text.
        var color = fill.ColorUtil.GetStageColor(mode, level);
        clearText.color = color;
        levelText.color = color;
    }

    public void Interactable(bool enable)
    {
        homeButton.interactable = enable;
        shareButton.interactable = enable;
        nextButton.interactable = enable;
    }
}
