/*
 * A shop cell that shows a price and a product name and exposes its button clicks. Setting
 * LocalizedPrice or LocalProductName stores the value and writes it to its Text, and Awake blanks
 * both texts first. Clicks are offered raw through OnClickAsObservable and, when OnClick has
 * subscribers, forwarded with PurchaseItemId.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemCell : MonoBehaviour
{
    /// <summary>
    /// セルのボタンを押した時
    /// </summary>
    public event Action<string> OnClick;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private Text hintNumberText;

    [SerializeField]
    private Button button;

    /// <summary>
    /// Can be filled in the inspector. The PurchaseItemId setter overwrites it at runtime.
    /// </summary>
    [SerializeField]
    private string purchaseItemId;

    private string localizedPrice;
    
    private string localProductName;

    public string PurchaseItemId
    {
        get { return purchaseItemId; }
        set { purchaseItemId = value; }
    }

    public string LocalizedPrice
    {
        get { return localizedPrice; }
        set { localizedPrice = value; priceText.text = value; }
    }

    public string LocalProductName
    {
        get { return localProductName; }
        set { localProductName = value; hintNumberText.text = value; }
    }

    public void Awake()
    {
        // Blanked in Awake so nothing stale shows before the setters run, which happens in the
        // owner's Start.
        priceText.text = String.Empty;
        hintNumberText.text = String.Empty;
    }

    private void Start()
    {
        // The id is read at click time, so a value set after Start is the one passed. With no
        // OnClick subscriber, clicks are dropped here.
        button.OnClickAsObservable().Where(_ => OnClick != null).Subscribe(_ =>
            {
                OnClick(PurchaseItemId);
            }
        );
    }

    public IObservable<Unit> OnClickAsObservable()
    {
        return button.OnClickAsObservable();
    }
}
