/*
 * Expert mode screen. After the base Start, it locks itself behind a panel and a half-transparent
 * mask unless Expert is already released or its unlock item is owned. On iOS, the panel's
 * incentive button opens the store page, marks Expert released and unlocks the screen; on other
 * platforms it only plays the sound and logs an event. The purchase button starts the IAP purchase
 * for Expert's unlock item. The lock is removed when ItemInfoObject reports that Expert was
 * unlocked.
 */
using UnityEngine;
using UniRx;

namespace fill {
    public class ExpertGUIController : BaseModeController {
        [SerializeField]
        LockPanelController lockPanelController;

        [SerializeField]
        GameObject halfTransparentMask;

        public override string RootObjectName{
          get{
            return "RootExpert";
          }
        }

        protected override void Start () {
            base.Start ();
            // Runs after base.Start, so the completion text and trophy are set before any lock is
            // applied.
            ConfigureLockMode ();
        }

        void ConfigureLockMode () {
            if (PreferenceManager.ReleasedExpert) return;

            ItemInfoObject info = ItemInfoObject.Instance;
            StageMode stageMode = StageMode.Expert;

            if (!info.HasAreaUnlockItem (stageMode)) {
                if (!info.HasAreaUnlockItem(stageMode) && !PreferenceManager.ReleasedExpert) {
                    Lock ();
                    TextManager textManager = TextManager.Instance;
                    SoundManager soundManager = SoundManager.Instance;
                    var iapItemElement = CurrentItemElement(stageMode);
                    // LocalPrice is read straight from the lookup result, so the IAP master must
                    // hold an UnLockMode item for Expert.
                    var localPrice = iapItemElement.LocalPrice;

                    if(RuntimeHelper.IsAndroid){
                      lockPanelController.SetType(LockPanelController.LockPanelType.PurchaseButtonOnly);
                    }

                    lockPanelController.OnClickInsentiveAsObservable ()
                        .Subscribe(_ => {
                            soundManager.PlaySE("se_select");

                            // Only iOS opens the store page, saves the release flag and unlocks;
                            // on Android the tap only plays the sound and logs the dialog event.
                            if(RuntimeHelper.IsIOS){
                                Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
                                // Stored in preferences, so the next Start returns at the first
                                // check and never locks.
                                PreferenceManager.ReleasedExpert = true;
                                UnLock();
                            }

                            GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.expert_unlock, GAWrapper.DialogEventLabel.tap);
                        });

                    lockPanelController.OnClickPusrchaseAsObservable ()
                        .Subscribe(_ => {

                            soundManager.PlaySE("se_select");

                            IAPManager iapManager = IAPManager.Instance;

                            // The panel stays up here; it is hidden by the OnAreaUnlockItemChange
                            // subscription below once Expert's unlock item is reported.
                            iapManager.Purchase(iapItemElement.IdUnityIAP);


                        });

                    lockPanelController
                        .SetType(LockPanelController.LockPanelType.InsentiveAndPurchaseButton)
                        .SetTitleText (textManager.GetFormat (TextData.mode_locked_title))
                        .SetMessageText (GetReviewText())
                        .SetInsenticeButtonLabel(GetInsenticeButtonText())
                        .SetPurchaseButtonLabelAndColor (textManager.GetText (TextData.mode_lock_panel_charenge_now), localPrice, ColorUtil.GetModeColor (stageMode));

                    // Turns the C# event into an observable filtered to Expert. AddTo(this)
                    // disposes the subscription with this component, which also removes the event
                    // handler.
                    Observable.FromEvent<StageMode>(h => info.OnAreaUnlockItemChange += h, h => info.OnAreaUnlockItemChange -= h)
                        .Where(unlocked_mode => unlocked_mode == stageMode)
                        .Subscribe(unlocked_mode => {
                          DialogManager.Instance.ShowInfoDialog(textManager.GetFormat(TextData.purchase_unlock_item_success, unlocked_mode), string.Empty, false);
                          UnLock();
                        }).AddTo(this);
                }
            }
        }

        /// <summary>
        /// Uses the iOS-only message when the review count is not NeverShowReviewCount and the
        /// remote flag is true. The flag's key is "IsRelease_" plus the bundle version with its
        /// dots removed; for example, "1.2.0" becomes "IsRelease_120". Otherwise it uses the
        /// generic message with Expert's name, the mode needed to unlock it, and the required
        /// count.
        /// </summary>
        private static string GetReviewText(){
          var textManager = TextManager.Instance;
          var isRealeased = PreferenceManager.ReviewControlCount == ReviewDialogController.NeverShowReviewCount;
          var isForiOSVersion2 = RemoteSettings.GetBool("IsRelease_" + Version.BundleVersion.Replace(".", string.Empty));

          if(RuntimeHelper.IsIOS && !(isRealeased) && isForiOSVersion2){
              return textManager.GetFormat (TextData.ios_expert_locked_message, GameConst.ModeReleaseCompleteCount);
          }else{
              return textManager.GetFormat (TextData.mode_locked_messsage, StageModeExtension.GetName(StageMode.Expert), StageModeExtension.GetName(StageModeExtension.GetNecessaryUnlockMode(StageMode.Expert)), GameConst.ModeReleaseCompleteCount);
          }
        }

        void Lock () {
            lockPanelController.Show ();
            halfTransparentMask.SetActive (true);

        }
        void UnLock () {
            lockPanelController.Hide ();
            halfTransparentMask.SetActive (false);
        }

        /// <summary>
        /// Android gets the tweet label, iOS the review label, and any other platform an empty
        /// string.
        /// </summary>
        private static string GetInsenticeButtonText(){
          var textManager = TextManager.Instance;
          if(RuntimeHelper.IsAndroid){
            return textManager.GetText(TextData.mode_lock_panel_tweet);
          }else if(RuntimeHelper.IsIOS){
            return textManager.GetText(TextData.mode_lock_panel_review);
          }else{
            return string.Empty;
          }
        }

    }
} //namespace fill
