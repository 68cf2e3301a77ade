/*
 * Shows a message dialog with a title, an optional message and OK and Cancel buttons, set up
 * through chained setters before its first frame. Start wires both buttons to play the select
 * sound and destroy the dialog, so either one closes it. OnOkClickAsObservable lets callers react
 * to OK alongside that default handler. SetDialogType acts only on OKOnly, by hiding Cancel.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class InfoDialog : MonoBehaviour
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private Button cancelButton;

    public enum DialogType
    {
        None,
        OKCancel,
        OKOnly,
    }

    public void Start()
    {
        fill.SoundManager soundManager = fill.SoundManager.Instance;

        okButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                soundManager.PlaySE(fill.SoundConst.SE_Select);
                Destroy(this.gameObject);
            });

        cancelButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                soundManager.PlaySE(fill.SoundConst.SE_Select);
                Destroy(this.gameObject);
            });
    }

    /// <summary>
    /// A caller's subscription runs along with the destroy handler from Start, so the dialog closes
    /// either way.
    /// </summary>
    public IObservable <Unit> OnOkClickAsObservable()
    {
        return okButton.OnClickAsObservable();
    }

    public InfoDialog SetTitle(string title)
    {
        titleText.text = title;
        return this;
    }

    public InfoDialog SetMessage(string message)
    {
        messageText.text = message;
        // Null or empty hides the message text, as with ShowInfoDialog's default "" argument.
        messageText.SetActive(!string.IsNullOrEmpty(message));
        return this;
    }

    public void SetDialogType(DialogType type)
    {
        // Any other type leaves the cancel button as it already is.
        if (type == DialogType.OKOnly)
        {
            cancelButton.SetActive(false);
        }
    }


}
