/*
 * Drives the stage HUD: mode and stage text, the hint item count, and a periodically blinking hint
 * button. It routes menu, hint and video-ad clicks to GameController. Start wires the buttons and
 * subscribes to stage-number changes, stage completion and hint-count changes. Each stage allows
 * ceil(CountPanel / 5) hints, tracked in countHint, while GameController.ShowHint reveals up to
 * five panels per use. Hints come from a stocked item, the shop or a rewarded video; clicks are
 * ignored unless the game is in Play, and opened dialogs pause it until closed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace fill
{
    public class GameGUIController : MonoBehaviour
    {
        [SerializeField] Text modeText;
        [SerializeField] Text stageText;
        [SerializeField] Text hintCountText;
        [SerializeField] Button menuButton;
        [SerializeField] Button freeHintButton;
        [SerializeField] Button hintButton;
        [SerializeField] Animator buttonHintAnimator;
        [SerializeField] GameObject objDialogMenu;
        [SerializeField] GameObject objDialogVideoAd;

        /// <summary>
        /// Hints left for this stage; UpdateStageInfo resets it and ShowHint lowers it.
        /// </summary>
        private int countHint;
        private bool isBlinkHint;
        private string playStageModeName;
        private int playStageLevel;
        private int playStageNumber;
        /// <summary>
        /// Handle to the running blink loop, so StartBlinkHintLoop can stop it before starting
        /// another.
        /// </summary>
        private IEnumerator blinkHint;

        private static readonly float BlinkIntervalSec = 20f;
        /// <summary>
        /// Read by the video-ad close handler, which can fire after this object is gone.
        /// </summary>
        private bool isDestroy;

        private void Start()
        {
            SetUpGUIEvents();
            UpdateStageInfo();
            UpdateHintInfo();

            // Start calls UpdateStageInfo directly first, then keeps the HUD in step with later
            // stage changes.
            GameManager.Instance.OnPlayStageNumberUpdate += UpdateStageInfo;
            GameController.Instance.OnStageComplete += OnStageComplete;
            ItemInfoObject.Instance.OnHintCountChange += OnUpdateHintInfo;
        }

        private void OnDisable()
        {
            var gameManager = GameManager.Instance;
            // GameManager may already be destroyed when this object is disabled, so it is checked
            // before unsubscribing.
            if (gameManager)
            {
                GameManager.Instance.OnPlayStageNumberUpdate -= UpdateStageInfo;
            }

            ItemInfoObject.Instance.OnHintCountChange -= OnUpdateHintInfo;
        }

        private void OnDestroy()
        {
            isDestroy = true;
        }

        private void SetUpGUIEvents()
        {
            menuButton.OnClickAsObservable().Subscribe(_ =>
            {
                OnClickMenu();
            });

            freeHintButton.OnClickAsObservable().Subscribe(_ =>
            {
                OnClickFreeHint();
            });

            // The first click passes and further clicks within the next second are dropped, so one
            // tap sequence cannot consume two hint items.
            hintButton.OnClickAsObservable().ThrottleFirst(TimeSpan.FromMilliseconds(1000)).Subscribe(_ =>
            {
                OnClickHint();
            });
        }

        /// <summary>
        /// Reads CountPanel, so it needs the stage already created. For example, 23 panels give 23
        /// / 5.0 = 4.6, rounded up to 5 hints.
        /// </summary>
        void UpdateStageInfo()
        {
            var gameManager = GameManager.Instance;
            playStageModeName = gameManager.PlayStageMode.GetName();
            playStageLevel = gameManager.PlayStageLevel;
            playStageNumber = gameManager.PlayStageNumber;
            modeText.text = playStageModeName;
            stageText.text = $"Level {playStageLevel} - {playStageNumber}";
            stageText.color = ColorUtil.GetStageColor(gameManager.PlayStageMode, playStageLevel);
            buttonHintAnimator.enabled = false;
            // Blinking follows the saved preference, which ShowHint turns off after the first
            // hint.
            isBlinkHint = PreferenceManager.EnableHintBlink;

            StartBlinkHintLoop();

            var panelCount = GameController.Instance.CountPanel;
            countHint = (int)Math.Ceiling(panelCount / 5.0);
        }

        public void OnClickFreeHint()
        {
            if (!GameController.Instance.IsEnableGUI())
            {
                return;
            }

            if (countHint <= 0)
            {    // 表示するヒントが無い
                SoundManager.Instance.PlaySE("se_button_no_hint");
                return;
            }

            // The video-ad dialog's show and cancel handlers unpause the game.
            GameController.Instance.SetPause(true);
            objDialogVideoAd.SetActive(true);
        }

        public void OnClickHint()
        {
            if (!GameController.Instance.IsEnableGUI())
            {
                return;
            }

            if (countHint <= 0)
            {    // 表示するヒントが無い
                SoundManager.Instance.PlaySE("se_button_no_hint");
                return;
            }

            SoundManager.Instance.PlaySE("se_select");
            GameController.Instance.SetPause(true);

            ItemInfoObject itemInfoObject = ItemInfoObject.Instance;
            // The item is consumed and saved before the hint runs. With no stock, the shop opens
            // and the game unpauses when it is destroyed.
            if (itemInfoObject.HasHintItemCount)
            {
                itemInfoObject.ConsumeHintItem();
                itemInfoObject.Save();
                ShowHint();
            }
            else
            {
                var dialog = DialogManager.Instance.ShowShopDialog();
                dialog.OnDestroyAsObservable().Subscribe(_ =>
                {
                    GameController.Instance.SetPause(false);
                });
            }
        }

        public void OnClickMenu()
        {
            if (!GameController.Instance.IsEnableGUI())
            {
                return;
            }

            SoundManager.Instance.PlaySE("se_select");
            GameController.Instance.SetPause(true);
            objDialogMenu.SetActive(true);
        }

        public void OnClickMenuResume()
        {
            SoundManager.Instance.PlaySE("se_select");
            objDialogMenu.SetActive(false);
            GameController.Instance.SetPause(false);
        }

        public void OnClickMenuSelectStage()
        {
            SoundManager.Instance.PlaySE("se_select");
            // Pausing first keeps touches from being handled before the main scene loads.
            GameController.Instance.SetPause(true);

            GameManager.Instance.MainPageIndex = GameManager.Instance.PlayStageMode.GetPageIndex();
            GameController.Instance.ExitStage();
            SceneHelper.LoadMainScene();
        }

        public void OnClickMenuTop()
        {
            SoundManager.Instance.PlaySE("se_select");
            GameController.Instance.SetPause(true);
            GameController.Instance.ExitStage();
            SceneHelper.LoadMainScene();
        }

        public void OnClickShowVideoAd()
        {
            SoundManager.Instance.PlaySE("se_select");
            objDialogVideoAd.SetActive(false);
            // The game unpauses before the ad; the close handler below decides whether a hint
            // follows.
            GameController.Instance.SetPause(false);

            var soundManager = SoundManager.Instance;
            var dialogManager = DialogManager.Instance;

            soundManager.PauseBGM();
            // A completed, unskipped video shows a hint. A skipped one shows the skip message and
            // a failed one the no-stock message. Exceptions from ShowHint are logged, so BGM still
            // resumes.
            AdSwitcher.VideoHint.SetAdClosedHandler((AdConfig adconfig, bool result, bool isSkip) => {
                if (isDestroy)
                {
                    return;
                }

                if (result)
                {
                    // ヒント付与
                    if (!isSkip)
                    {
                        try
                        {
                            ShowHint();
                        }
                        catch(Exception e)
                        {
                            GAWrapper.LogException("GameGUI OnClickShowVideoAd " + e.Message);
                        }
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
            });
            AdSwitcher.VideoHint.Show();
        }

        public void OnClickCancelVideoAd()
        {
            SoundManager.Instance.PlaySE("se_select");
            objDialogVideoAd.SetActive(false);
            GameController.Instance.SetPause(false);
        }

        void StartBlinkHintLoop()
        {
            buttonHintAnimator.enabled = false;
            // The loop of an earlier update is stopped, so only one runs at a time.
            if (blinkHint != null)
            {
                StopCoroutine(blinkHint);
            }
            blinkHint = BlinkHint();
            StartCoroutine(blinkHint);
        }

        void StopBlinkLoop()
        {
            StopCoroutine(blinkHint);
            blinkHint = null;
        }


        /// <summary>
        /// Waits 20 s, then replays the blink animation from its start, and repeats until blinking
        /// is turned off or no hints remain.
        /// </summary>
        IEnumerator BlinkHint()
        {
            while (true)
            {
                yield return new WaitForSeconds(BlinkIntervalSec);
                if (!isBlinkHint || countHint == 0)
                {
                    yield break;
                }
                buttonHintAnimator.enabled = true;
                buttonHintAnimator.Play("BlinkButtonHint", 0, 0);
            }
        }


        // callback
        private void OnUpdateHintInfo(ItemInfoObject.IntPair hintPair)
        {
            UpdateHintInfo();
        }

        private void OnStageComplete()
        {
            StopBlinkLoop();
        }


        /// <summary>
        /// With no stocked items the count shows "+", and a click then opens the shop.
        /// </summary>
        void UpdateHintInfo()
        {
            var itemInfoObject = ItemInfoObject.Instance;
            if (itemInfoObject.HasHintItemCount)
            {
                hintCountText.text = itemInfoObject.HintItemCount.ToString();
            }
            else
            {
                hintCountText.text = "+";
            }
        }



        private void ShowHint()
        {
            // The first hint used turns blinking off for good through the saved preference.
            isBlinkHint = false;
            PreferenceManager.EnableHintBlink = isBlinkHint;
            buttonHintAnimator.enabled = false;
            countHint--;
            UpdateHintInfo();
            GameController.Instance.ShowHint();
        }
    }
}
