/*
 * Controls a dialog with three buttons, filling all its texts from TextManager in Start. Each
 * button plays a sound and logs an analytics event. reviewButton also opens the store page for the
 * running platform. reviewButton and neverButton set PreferenceManager.ReviewControlCount to
 * NeverShowReviewCount, while laterButton leaves it unchanged. All three close the dialog, which
 * signals OnDialogHideAObservable subscribers once and destroys the object.
 */
using System;
using fill;
using Belravio;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ReviewDialogController : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text messageText;

    [SerializeField]
    private Button reviewButton;

    [SerializeField]
    private Button neverButton;

    [SerializeField]
    private Button laterButton;

    [SerializeField]
    private Text reviewButtonLabel;

    [SerializeField]
    private Text neverButtonLabel;

    [SerializeField]
    private Text laterButtonLabel;

    /// <summary>
    /// The -1 value written to ReviewControlCount by the reviewButton and neverButton handlers.
    /// </summary>
    public static readonly int NeverShowReviewCount = -1;

    private readonly Subject<Unit> onDialogHideObservable = new Subject<Unit>();

    private void Start()
    {
        var textMaster = TextManager.Instance;
        titleText.text = textMaster[TextData.review_dialog_title];
        messageText.text = textMaster[TextData.review_dialog_message];
        reviewButtonLabel.text = textMaster[TextData.review_dialog_button_review];
        neverButtonLabel.text = textMaster[TextData.review_dialog_button_naver];
        laterButtonLabel.text = textMaster[TextData.review_dialog_button_later];

        reviewButton.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.Instance.PlaySE("se_select");

                GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.request, GAWrapper.DialogEventLabel.review);

                // On a platform that is neither Android nor iOS no URL opens, but the count is
                // still set below.
                if (RuntimeHelper.IsAndroid)
                {
                    Application.OpenURL("market://details?id=com.example.fill");
                }
                else if (RuntimeHelper.IsIOS)
                {
                    Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID");
                }

                PreferenceManager.ReviewControlCount = NeverShowReviewCount;

                Hide();
            }
        );

        neverButton.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.Instance.PlaySE("se_select");

                GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.request, GAWrapper.DialogEventLabel.erase);

                PreferenceManager.ReviewControlCount = NeverShowReviewCount;

                Hide();
            }
        );

        laterButton.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.Instance.PlaySE("se_select");

                GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.request, GAWrapper.DialogEventLabel.later);

                Hide();
            }
        );
    }

    /// <summary>
    /// Subscribe before any button is pressed: the Subject does not replay, so a subscriber
    /// arriving after Hide receives only the completion.
    /// </summary>
    public IObservable<Unit> OnDialogHideAObservable()
    {
        return onDialogHideObservable;
    }

    private void Hide()
    {
        // OnNext comes before OnCompleted so subscribers see the hide signal before the stream
        // ends. Destroy follows last.
        onDialogHideObservable.OnNext(Unit.Default);
        onDialogHideObservable.OnCompleted();
        Destroy(gameObject);
    }
}
