/*
 * A dialog panel that Awake places at local position (320, 0). Show slides it horizontally to x =
 * 0 over 0.2 seconds with an OutBack ease and plays a sound. The OK button calls Hide, which plays
 * a sound and destroys the object. The Text properties let callers fill the title, count and
 * message.
 */
using DG.Tweening;
using fill;
using Belravio;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UpdateInfoDialogController : MonoBehaviour
{
	[SerializeField]
	private Text titleText;

	public Text TitleText
	{
		get { return titleText; }
	}

	[SerializeField]
	private Text countText;

	public Text CountText
	{
		get { return countText; }
	}

	[SerializeField]
	private Text messageText;

	public Text MessageText
	{
		get { return messageText; }
	}

	[SerializeField]
	private RectTransform iconHint;

	[SerializeField]
	private Button okButton;

	private static readonly Vector2 positionHide = new Vector2(320, 0);
	private static readonly float destinationX = 0;
	private float fadeInDuration = 0.2f;

	public RectTransform RectTransform
	{
		get { return transform as RectTransform; }
	}

	void Awake()
	{
		// Starting at x = 320 is what Show animates from. Without it the panel would already sit
		// at the target.
		transform.localPosition = positionHide;
	}

	private void Start()
	{
		okButton.OnClickAsObservable().Subscribe(_ => Hide());
	}

	public void Show()
	{
        // Only X is tweened, so Y keeps its Awake value of 0. OutBack briefly overshoots past 0
        // before settling.
        RectTransform.DOLocalMoveX(destinationX, fadeInDuration).SetEase(Ease.OutBack);
        SoundManager.Instance.PlaySE("se_get_hint");
	}

    public void Hide()
    {
        SoundManager.Instance.PlaySE("se_select");
        // Destroying rather than sliding back means a hidden panel cannot be shown again.
        Destroy(gameObject);
    }
}
