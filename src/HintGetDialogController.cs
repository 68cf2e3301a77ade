/*
 * Slides a hint-reward dialog in from the right and removes it when OK is pressed. Awake parks it
 * at (320, 0); Show tweens x to 0 over 0.2 seconds and plays the get-hint sound. The OK button,
 * wired in Start, calls Hide, which plays the select sound and destroys the GameObject, the event
 * DialogManager waits on to lower ResultDialogCount.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class HintGetDialogController : MonoBehaviour
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text countText;
    [SerializeField]
    private RectTransform iconHint;
    [SerializeField]
    private Button okButton;

    private float fadeInDuration = 0.2f;

    private static readonly Vector2 positionHide = new Vector2(320f, 0);

    private static readonly float destinationX = 0;

    public Text TitleText { get { return titleText; } }

    public Text CountText { get { return countText; } }

    public RectTransform RectTransform { get { return transform as RectTransform; } }

    private void Awake()
    {
        transform.localPosition = positionHide;
    }

    private void Start()
    {
        okButton.OnClickAsObservable()
            .Subscribe(_ =>
            {
                Hide();
            });
    }


    public void Show()
    {
        // OutBack lets the panel overshoot x 0 slightly before it settles.
        RectTransform.DOLocalMoveX(destinationX, fadeInDuration)
                .SetEase(Ease.OutBack);
        fill.SoundManager.Instance.PlaySE(fill.SoundConst.SE_GetHint);
    }

    public void Hide()
    {
        fill.SoundManager.Instance.PlaySE(fill.SoundConst.SE_Select);
        Destroy(this.gameObject);
    }
}
