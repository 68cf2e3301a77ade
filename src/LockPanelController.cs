/*
 * Controls a lock panel with title, message, an incentive button and a purchase button, configured
 * through chained setters and shown or hidden by toggling its GameObject. The panel has no click
 * handlers of its own: callers subscribe through OnClickInsentiveAsObservable and
 * OnClickPusrchaseAsObservable and decide what each click does. SetType changes only the incentive
 * button, hiding it for PurchaseButtonOnly. SetPurchaseButtonLabelAndColor sets the purchase
 * button's colour, price and label in one call.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LockPanelController : MonoBehaviour
{
    public enum LockPanelType
    {
        None,
        PurchaseButtonOnly,
        InsentiveAndPurchaseButton,
    }

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private Button insentiveButton;
    [SerializeField]
    private Text insentiveButtonLabelText;
    [SerializeField]
    private Button pusrchaseButton;
    [SerializeField]
    private Image purchaseButtonImage;
    [SerializeField]
    private Text purchaseButtonLabelText;
    [SerializeField]
    private Text priceButtonLabelText;

    public RectTransform RectTransform { get { return transform as RectTransform; } }

    public IObservable<Unit> OnClickInsentiveAsObservable()
    {
        return insentiveButton.OnClickAsObservable();
    }

    public IObservable<Unit> OnClickPusrchaseAsObservable()
    {
        return pusrchaseButton.OnClickAsObservable();
    }

    public void Show()
    {
        this.SetActive(true);
    }

    public void Hide()
    {
        this.SetActive(false);
    }

    public LockPanelController SetType(LockPanelType type)
    {
        if (type == LockPanelType.PurchaseButtonOnly)
        {
            // Hiding is one-way here: a later SetType with another type does not show the
            // incentive button again.
            insentiveButton.SetActive(false);
        }
        return this;
    }

    public LockPanelController SetTitleText(string text)
    {
        titleText.text = text;
        return this;
    }

    public LockPanelController SetMessageText(string text)
    {
        messageText.text = text;
        return this;
    }

    public LockPanelController SetInsenticeButtonLabel(string text)
    {
        insentiveButtonLabelText.text = text;
        return this;
    }

    public LockPanelController SetPurchaseButtonLabelAndColor(string label, string price, Color color)
    {
        // The colour is applied to the purchase button's image, not to its label texts.
        purchaseButtonImage.color = color;
        priceButtonLabelText.text = price;
        purchaseButtonLabelText.text = label;
        return this;
    }
}
