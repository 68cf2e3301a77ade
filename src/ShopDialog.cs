/*
 * Runs the shop dialog. Start disables interstitial ads, wires every button and item-data event,
 * then fills the hint and remove-ads cells from the IAP item master. Hint and remove-ads buttons
 * call IAPManager.Purchase with the cell's id. The movie-hint button plays a video that adds one
 * hint. ItemInfoObject events drive the UI: a hint count change shows the before/after dialog and
 * updates the label, and gaining remove-ads hides its button. Cancel re-enables interstitials and
 * destroys the dialog through DestroyWithFlag, so late video callbacks are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fill;
using Belravio;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : MonoBehaviour
{
    [SerializeField]
    private IAPItemMaster itemMaster;

    [SerializeField]
    private Button restoreButton;

    [SerializeField]
    private Text restoreButtonLabel;

    [SerializeField]
    private Button cancelButton;

    [SerializeField]
    private Text hintText;

    [SerializeField]
    private ShopItemTitleSubCell removeAdsItemButton;

    [SerializeField]
    private ShopItemCell movieHintItemButton;

    [SerializeField]
    private List<ShopItemCell> hintItemButtonList;

    /// <summary>
    /// Throttle window. After a handled tap, further taps are dropped for 2 seconds. For example,
    /// taps at 0s, 1s and 2.5s handle the first and third.
    /// </summary>
    private static readonly double PurchaseIgnoreTimeSec = 2;
    /// <summary>
    /// Set only by DestroyWithFlag, before Destroy. The video close callback checks it.
    /// </summary>
    private bool isDestroy;

    private void Start()
    {
        AdSwitcher.EnableInterstitial = false;
        SetUpEvents();
        SetUpIds();
    }

    private void SetUpIds()
    {
        // Pairs each Hint item, in master order, with its position. hintItemButtonList must hold
        // at least that many cells or the indexing below throws.
        var hintItems = itemMaster.Where(item => item.Category == IAPItemMaster.ItemElement.ItemCategory.Hint).Select((item, index) => new {index, item});

        foreach (var v in hintItems)
        {
            var itemButton = hintItemButtonList[v.index];
            itemButton.LocalizedPrice = v.item.LocalPrice;
            itemButton.LocalProductName = v.item.LocalProductName;
            itemButton.PurchaseItemId = v.item.IdUnityIAP;
        }

        // First throws if the master has no RemoveADs item.
        var itemElement = itemMaster.First(item => item.Category == IAPItemMaster.ItemElement.ItemCategory.RemoveADs);
        removeAdsItemButton.PurchaseItemId = itemElement.IdUnityIAP;
        removeAdsItemButton.LocalProductName = itemElement.LocalProductName;
        removeAdsItemButton.LocalizedPrice = itemElement.LocalPrice;
        // The movie-hint cell gets only a name. It has no price or purchase id because it plays a
        // video instead.
        movieHintItemButton.LocalProductName = TextManager.Instance.GetText(TextData.product_name_hint_1);
    }

    private void SetUpEvents()
    {
        var itemInfoObject = ItemInfoObject.Instance;
        var iapManager = Singleton<IAPManager>.Instance;
        var soundManager = Singleton<SoundManager>.Instance;
        var dialogManger = DialogManager.Instance;
        var textManager = TextManager.Instance;

        // The label starts from the current count. Later values come from the change event below.
        hintText.text = itemInfoObject.HintItemCount.ToString();

        // Fires for every hint change, including purchases and the video reward, so each of those
        // shows the added-hints dialog. AddTo detaches the handler when this dialog is destroyed.
        Observable.FromEvent<ItemInfoObject.IntPair>(
            h => itemInfoObject.OnHintCountChange += h,
            h => itemInfoObject.OnHintCountChange -= h
        ).Subscribe(intPair =>
            {
                soundManager.PlaySE("se_get_hint");
                dialogManger.ShowInfoHintAddDialog(intPair.Before, intPair.After);
                hintText.text = intPair.After.ToString();
            }
        ).AddTo(this);

        removeAdsItemButton.OnClickAsObservable().Subscribe(_ =>
            {
                soundManager.PlaySE("se_select");
                iapManager.Purchase(removeAdsItemButton.PurchaseItemId);
            }
        );

        cancelButton.OnClickAsObservable().Subscribe(_ =>
            {
                soundManager.PlaySE("se_select");
                AdSwitcher.EnableInterstitial = true;
							DestroyWithFlag();
            }
        );

        // Restore is offered only on non-Android platforms.
        if (RuntimeHelper.IsAndroid)
        {
            restoreButton.SetActive(false);
        }
        else
        {
            restoreButtonLabel.text = textManager[TextData.restore_button_text];
            restoreButton.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(PurchaseIgnoreTimeSec)).Subscribe(_ =>
                {
                    soundManager.PlaySE("se_select");

                    iapManager.Restore(result =>
                        {
                            if (result)
                            {
                                NativeUtilsPlugin.Alert(
                                    textManager[TextData.restore_success_title],
                                    textManager[TextData.restore_success_message]
                                );

                                // The button is hidden after a successful restore. A failed
                                // restore shows nothing.
                                restoreButton.SetActive(false);
                            }
                        }
                    );
                }
            );
        }

        // Already owned: the button is hidden at once and no watcher is needed.
        if (itemInfoObject.HasRemoveAdsItem)
        {
            HideRemoveAdsButton();
        }
        else
        {
            //if has not remove ads then watch for the change
            Observable.FromEvent<bool>(
                h => itemInfoObject.OnRemoveAdsChange += h,
                h => itemInfoObject.OnRemoveAdsChange -= h
            ).Subscribe(hasRemoveAds =>
                {
                    if (hasRemoveAds)
                    {
                        soundManager.PlaySE("se_select");
                        dialogManger.ShowInfoDialog(textManager.GetText(TextData.purchase_remove_ads_success), string.Empty, false);
                        HideRemoveAdsButton();
                    }
                }
            ).AddTo(this);
        }

        movieHintItemButton.OnClickAsObservable().Subscribe(_ =>
            {
                soundManager.PlaySE("se_select");
                ShowMovieHint();
            }
        );

        hintItemButtonList.ForEach(shopItemCell =>
            {
                shopItemCell.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(PurchaseIgnoreTimeSec)).Subscribe(_ =>
                    {
                        soundManager.PlaySE("se_select");
                        iapManager.Purchase(shopItemCell.PurchaseItemId);
                    }
                );
            }
        );
    }

    private void HideRemoveAdsButton()
    {
        removeAdsItemButton.SetActive(false);
    }

    /// <summary>
    /// Pauses music, attaches the close handler and then shows the video, so the handler is in
    /// place before the video can close.
    /// </summary>
    private void ShowMovieHint()
    {
        var itemInfoObject = ItemInfoObject.Instance;
        var soundManager = Singleton<SoundManager>.Instance;
        var dialogManager = DialogManager.Instance;

        soundManager.PauseBGM();

        // A false result is handled as no video in stock, and isSkip as a skipped video. Only a
        // full view adds a hint, and the hint-count watcher then shows the dialog.
        AdSwitcher.VideoHint.SetAdClosedHandler((adconfig, result, isSkip) =>
            {
                // Once the dialog is destroyed the callback does nothing, including the ResumeBGM
                // call below.
                if(isDestroy){ return; }

                if (result)
                {
                    if (!isSkip)
                    {
                        itemInfoObject.AddHintItem(1);
                        itemInfoObject.Save();
                    }
                    else
                    {
                        dialogManager.ShowInfoFailMovieHintbySkipDialog();
                    }
                }
                else
                {
                    dialogManager.ShowInfoFailMovieHintByNoStockDialog();
                }

                soundManager.ResumeBGM();
            }
        );

        AdSwitcher.VideoHint.Show();
    }

    private void DestroyWithFlag()
    {
        // The flag is set before Destroy so a video callback arriving afterwards sees it.
        isDestroy = true;
        Destroy(gameObject);
    }
}
