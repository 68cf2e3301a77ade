/*
 * Wires the shared IAPManager to this scene. It subscribes handlers for initialization, item
 * delivery, purchase success and purchase failure, then starts purchasing setup when the network
 * is reachable. Delivery looks up the bought product in the item master by its IAP id and grants
 * hints, a stage-mode unlock or ad removal, saving item data each time. Failures are reported
 * through native alerts. Initialization failures alert only when the flag passed to Initialize is
 * set.
 */
using System;
using System.Linq;
using fill;
using Belravio;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPInitializer : MonoBehaviour
{
    public static IAPInitializer Instance;
    public static bool EnebleErrorDialog = false;
    private IAPItemMaster itemMaster;
    private IAPManager manager;

    void Awake()
    {
        // Set in Awake so the instance exists before any Start runs, including this component's
        // own Start that assigns manager.
        Instance = this;
    }

    private void Start()
    {
        manager = Singleton<IAPManager>.Instance;
        itemMaster = manager.IAPItemMaster;

        Initialize();
    }

    /// <summary>
    /// Needs Start to have run first, since manager is assigned there. Calling again after an
    /// offline or failed attempt retries setup, optionally with error alerts.
    /// </summary>
    public void Initialize(bool withErrorDialog = false)
    {
        // Stored statically because the asynchronous initialization callback reads it later, after
        // this call has returned.
        EnebleErrorDialog = withErrorDialog;

        if (manager.IsInitialized)
        {
            return;
        }
        else
        {
            // ClearAllEvents runs before the four handlers are added, so a repeated call starts
            // from it rather than adding on top of the previous call.
            manager.ClearAllEvents();
        }

        manager.OnIAPInitialized += OnIapInitialized;
        manager.OnIAPIncreaseItem += OnIapIncreaseItem;
        manager.OnIAPPurchaseSuccess += OnIAPPurchaseSuccess;
        manager.OnIAPPurchaseFail += OnIAPPurchaseFail;

        //check connection
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (EnebleErrorDialog)
            {
                ShowNetworkErrorDialog();
            }

            // Offline exits without initializing, but the handlers above stay attached for the
            // next attempt.
            return;
        }

        manager.InitializePurchasing();
    }

    private void OnIapInitialized(bool success)
    {
        // On failure the handler stays attached, so a retried initialization reports its result
        // too.
        if (!success)
        {
            if (EnebleErrorDialog)
            {
                ShowIAPErrorDialog();
            }
        }
        else
        {
            //if success, remove handler.
            manager.OnIAPInitialized -= OnIapInitialized;
        }
    }

    private void OnIAPPurchased(string id, bool success)
    {
        if (!success)
        {
            ShowIAPErrorDialog();
        }
    }

    private void OnIAPPurchaseSuccess(string id)
    {
    }

    private void OnIAPPurchaseFail(string id, PurchaseFailureReason purchaseFailureReason)
    {
        // Purchase failures always alert, unlike initialization failures. A user cancel gets its
        // own message.
        if (purchaseFailureReason == PurchaseFailureReason.UserCancelled)
        {
            ShowUserCancelDialog();
        }
        else
        {
            ShowIAPErrorDialog();
        }
    }

    /// <summary>
    /// Returns true only when the grant finished without an exception. An id missing from the
    /// master makes First throw, and an unknown category throws, and both give false.
    /// </summary>
    private bool OnIapIncreaseItem(string id)
    {
        Exception exception = null;

        try
        {
            var itemelementToBuy = itemMaster.First(itemElement => id == itemElement.IdUnityIAP);

            switch (itemelementToBuy.Category)
            {
                case IAPItemMaster.ItemElement.ItemCategory.UnLockMode:
                    IncreaseUnlock(itemelementToBuy);
                    break;
                case IAPItemMaster.ItemElement.ItemCategory.RemoveADs:
                    IncreaseRemoveADs();
                    break;
                case IAPItemMaster.ItemElement.ItemCategory.Hint:
                    IncreaseHint(itemelementToBuy);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        catch (Exception e)
        {
            exception = e;
        }

        return exception == null;
    }

    private void IncreaseHint(IAPItemMaster.ItemElement itemelementToBuy)
    {
        var itemObject = ItemInfoObject.Instance;
        // ExtraAsInt supplies the number of hints this product adds.
        itemObject.AddHintItem(itemelementToBuy.ExtraAsInt());
        itemObject.Save();
    }

    private void IncreaseUnlock(IAPItemMaster.ItemElement element)
    {
        var itemObject = ItemInfoObject.Instance;
        itemObject.AddAreaUnlockItem(element.ExtraAsStageMode());
        itemObject.Save();
    }

    private void IncreaseRemoveADs()
    {
        var itemObject = ItemInfoObject.Instance;
        itemObject.AddRemoveAdsItem();
        itemObject.Save();
        // Besides the saved item, AdSwitcher is updated so the banner goes away and the flag is
        // set in the running session.
        AdSwitcher.HideBanner();
        AdSwitcher.HasRemoveAdsItem = true;
    }

    private void ShowNetworkErrorDialog()
    {
        var textMaster = TextManager.Instance;

        var title = textMaster[TextData.purchase_fail_title];
        var message = textMaster[TextData.purchase_network_error_message];

        NativeUtilsPlugin.Alert(title, message);
    }

    private void ShowIAPErrorDialog()
    {
        var textMaster = TextManager.Instance;

        var title = textMaster[TextData.purchase_fail_title];
        var message = textMaster[TextData.purchase_fail_message];

        NativeUtilsPlugin.Alert(title, message);
    }

    private void ShowUserCancelDialog()
    {
        var textMaster = TextManager.Instance;

        var title = textMaster[TextData.purchase_fail_title];
        var message = textMaster[TextData.purchase_user_cancel_message];

        NativeUtilsPlugin.Alert(title, message);
    }
}
