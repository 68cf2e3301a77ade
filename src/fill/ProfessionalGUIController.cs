/*
 * Professional mode screen, built the same way as the Master screen. After the base Start, it
 * shows the lock panel and mask unless Professional is released or its unlock item is owned. The
 * only action is a purchase of Professional's unlock item. The lock lifts, with a success dialog,
 * once ItemInfoObject reports Professional unlocked.
 */
using UnityEngine;
using UniRx;


namespace fill {
	public class ProfessionalGUIController : BaseModeController {

			[SerializeField]
			LockPanelController lockPanelController;

      [SerializeField]
			GameObject halfTransparentMask;

		public override string RootObjectName{
			get{
				return "RootProfessional";
			}
		}

    protected override void Start () {
        base.Start ();
        ConfigureLockMode ();
    }

    void ConfigureLockMode () {
        if (PreferenceManager.ReleasedProfessional) return;

        ItemInfoObject info = ItemInfoObject.Instance;
        StageMode stageMode = StageMode.Professional;

        // Either the owned unlock item or the release flag leaves the screen unlocked.
        if (info.HasAreaUnlockItem (stageMode) || PreferenceManager.ReleasedProfessional) return;

            Lock ();
            TextManager textManager = TextManager.Instance;
            SoundManager soundManager = SoundManager.Instance;
            // The price is read without a check, so the IAP master needs an UnLockMode item for
            // Professional.
            var iapItemElement = CurrentItemElement(stageMode);
            var localPrice = iapItemElement.LocalPrice;

            lockPanelController.OnClickPusrchaseAsObservable ()
                .Subscribe(_ => {

                    soundManager.PlaySE("se_select");

                    IAPManager iapManager = IAPManager.Instance;

                    // Starts the purchase only; hiding the panel happens when the unlock event for
                    // Professional arrives.
                    iapManager.Purchase(iapItemElement.IdUnityIAP);
                });

            // The panel has a purchase button only. Its message uses Professional's name, the
            // prerequisite mode's name and the required count.
            lockPanelController
                .SetType(LockPanelController.LockPanelType.PurchaseButtonOnly)
                .SetTitleText (textManager.GetFormat (TextData.mode_locked_title))
                .SetMessageText (textManager.GetFormat (TextData.mode_locked_messsage, StageModeExtension.GetName(stageMode), StageModeExtension.GetName(StageModeExtension.GetNecessaryUnlockMode(stageMode)), GameConst.ModeReleaseCompleteCount))
                .SetPurchaseButtonLabelAndColor (textManager.GetText (TextData.mode_lock_panel_charenge_now), localPrice, ColorUtil.GetModeColor (stageMode));

                // Only notifications for Professional pass the filter; the subscription is
                // disposed with this component through AddTo.
                Observable.FromEvent<StageMode>(h => info.OnAreaUnlockItemChange += h, h => info.OnAreaUnlockItemChange -= h)
                  .Where(unlocked_mode => unlocked_mode == stageMode)
                  .Subscribe(unlocked_mode => {
                      DialogManager.Instance.ShowInfoDialog(textManager.GetFormat(TextData.purchase_unlock_item_success, unlocked_mode), string.Empty, false);

                      UnLock();
                  }).AddTo(this);

    }

    void Lock () {
        lockPanelController.Show ();
        halfTransparentMask.SetActive (true);
    }
    void UnLock () {
        lockPanelController.Hide ();
        halfTransparentMask.SetActive (false);
    }

	}
} //namespace fill
