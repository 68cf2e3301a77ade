/*
 * A shop cell with a price, a title and a subtitle that exposes its button clicks. Setting
 * LocalizedPrice writes the price text, and LocalProductName writes the title. Awake blanks all
 * three texts, and nothing here sets the subtitle again. Clicks are offered raw through
 * OnClickAsObservable and, when OnClick has subscribers, forwarded with PurchaseItemId.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemTitleSubCell : MonoBehaviour
{
    /// <summary>
    /// セルのボタンを押した時
    /// </summary>
    public event Action<string> OnClick;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text subTitle;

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
        set { localProductName = value; title.text = value; }
    }

    public void Awake()
    {
        priceText.text = String.Empty;
        title.text = String.Empty;
        // subTitle has no setter here, so it stays empty unless changed elsewhere.
        subTitle.text = String.Empty;
    }

    private void Start()
    {
        // The id is read at click time. With no OnClick subscriber, clicks are dropped.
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
