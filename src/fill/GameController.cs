/*
 * Runs one stage of a panel puzzle from start to clear. StartGame builds the panel grid through
 * StageCreator, seeds the touch history with the start panel, and resets the hint and timing
 * state. Update passes single-finger touches to HandleTouch only while the state is Play, and
 * HandleTouch grows the history until it holds CountPanel entries; GameComplete then records the
 * clear. The completion animation calls CallbackFinishCompleteAnimation, which shows the result
 * dialogs. Their Next button leads, sometimes through an interstitial, to VisitNext, which either
 * starts the following stage in place or loads the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belravio;
using UnityEngine;
using UniRx.Triggers;
using UniRx;


namespace fill
{
    /// <summary>
    /// Singleton, so GameGUIController and the animation callbacks reach it as
    /// GameController.Instance.
    /// </summary>
    public class GameController : Singleton<GameController>
    {

        [SerializeField] GameCamera gameCamera;
        [SerializeField] GameObject objParent;
        [SerializeField] GameObject prefbPanel;
        [SerializeField] UIParticleSystem uiParticleSystem;

        public event Action OnStageComplete;

        public Color PanelColor { get; private set; }
        public int CountPanel { get; private set; }

        /// <summary>
        /// A stored review counter of -1 turns the review prompt off; the counter is then neither
        /// advanced nor saved.
        /// </summary>
        private static readonly int ReviewControllCountNever = -1;
        /// <summary>
        /// Number of completion callbacks after which the review dialog appears; the counter then
        /// restarts from 0.
        /// </summary>
        private static readonly int ReviewRequestByNumberOfPlayingGames = 20;

        private int consumeHintPerGame;
        private Panel currentPanel;
        /// <summary>
        /// Panels in the order they were filled. ShowHintCoroutine reads index 0 as the start
        /// panel, and reaching CountPanel entries clears the stage.
        /// </summary>
        private List<Panel> historyPanel;

        /// <summary>
        /// Gates input: Update handles touches and IsEnableGUI returns true only in Play.
        /// </summary>
        private State state;
        private bool isAlreadyCompletedStage;

        private readonly StageCreator stageCreator = new StageCreator();

        /// <summary>
        /// OrderNum of the next panel a hint reveals, kept between hints so each one continues
        /// where the last stopped; hintPrevPanel is the panel revealed just before it.
        /// </summary>
        private int hintStartOrder;
        private Panel hintPrevPanel;

        /// <summary>
        /// Makes CallbackFinishCompleteAnimation run its dialogs once per stage; StartGame clears
        /// it.
        /// </summary>
        private bool isFinishCompelteAnimationCalled;
        private readonly PlayingTime playingTime = new PlayingTime();

        enum State
        {
            Ready,
            Play,
            Pause,
            Hint,
            Complete,
        }

        /// <summary>
        /// Singleton setup hook. It picks a first panel color and places the particle system under
        /// the dialog effect layer.
        /// </summary>
        protected override void Setup()
        {
            PanelColor = ColorUtil.GetRandomColor();

            uiParticleSystem.Parent = DialogManager.Instance.EffectLayer;
        }

        private void Start()
        {
            StartGame();
        }

        public void StartGame()
        {
            // A new color is picked for every stage, including stages started from VisitNext.
            PanelColor = ColorUtil.GetRandomColor();

            var gameManager = GameManager.instance;

            playingTime.Reset();

            AdSwitcher.HideRectangle();
            Observable.TimerFrame(1).Subscribe(_ => AdSwitcher.LoadRectangle());

            PreferenceManager.LastPlayMode = gameManager.PlayStageMode;

            var states = gameManager.PlayStageMode.GetCompleteState(gameManager.PlayStageLevel);
            // The completion flags are indexed from zero, so stage 1 reads index 0. The flag later
            // decides whether clearing this stage grants a hint item.
            isAlreadyCompletedStage = states[gameManager.PlayStageNumber - 1];

            // Touches are ignored until the start animation calls CallbackFinishStartAnimation.
            state = State.Ready;
            historyPanel = new List<Panel>();

            stageCreator.Clear();
            stageCreator
                .SetStageName(gameManager.PlayStageMode.GetName())
                .SetStageLevel(gameManager.PlayStageLevel)
                .SetStageNumber(gameManager.PlayStageNumber)
                .SetParent(objParent.transform)
                .SetPrefab(prefbPanel)
                .Create();

            CountPanel = stageCreator.CountPanel;
            // Raised again now that the panel count is known, so the per-stage hint limit is
            // worked out from this stage rather than the one before.
            gameManager.PlayStageNumber = gameManager.PlayStageNumber;


            // The start panel is set up against the fresh history list before any touch can extend
            // it.
            stageCreator.StartPanel.SetStartPanel(historyPanel);
            // The first hint begins at order 2 and continues from the start panel.
            hintStartOrder = 2;
            hintPrevPanel = stageCreator.StartPanel;

            // The camera is framed to the new grid, which can differ in size between stages.
            gameCamera.SetCameraView(stageCreator.MatrixPanel);
            isFinishCompelteAnimationCalled = false;
            SoundManager.Instance.PlayBGM(SoundConst.GetGameBGM());

            GAWrapper.LogStageEvent(GAWrapper.EventAction.play_stage,
                gameManager.PlayStageMode,
                gameManager.PlayStageLevel,
                gameManager.PlayStageNumber);
        }

        private void Update()
        {
            if (state != State.Play)
            {
                return;
            }

            // Exactly one touch is handled; a second finger stops all handling for that frame.
            if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                HandleTouch(touch.position, touch.phase);
            }
        }


        void HandleTouch(Vector3 touchPosition, TouchPhase touchPhase)
        {
            // Began is not hit-tested. Ended or Canceled clears currentPanel, so lifting and
            // touching the same panel again updates it again.
            if (touchPhase == TouchPhase.Stationary || touchPhase == TouchPhase.Moved)
            {
                var hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(touchPosition));
                if (hit)
                {
                    var panel = hit.gameObject.GetComponent<Panel>();

                    if (panel)
                    {

                        // Without this check, a finger resting on one panel would call UpdatePanel
                        // every frame.
                        if (currentPanel != panel)
                        {
                            panel.UpdatePanel(historyPanel, CountPanel, false);
                        }
                        currentPanel = panel;

                    }

                    // Checked after every hit. With 25 panels, the 25th history entry triggers
                    // completion. GameComplete sets Complete, so Update stops calling here
                    // afterwards.
                    if (historyPanel.Count >= CountPanel)
                    {
                        GameComplete();
                    }
                }
            }
            else
            {
                currentPanel = null;
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // Time spent in the background is left out of the clear time logged in VisitNext.
                playingTime.Suspend();
            }
            else
            {
                playingTime.Resume();
            }
        }

        private void GameComplete()
        {
            state = State.Complete;

            if (OnStageComplete != null)
            {
                OnStageComplete();
            }

            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlaySE("se_clear");

            // Every object tagged Panel is switched to its completed look.
            var panels = GameObject.FindGameObjectsWithTag("Panel");
            foreach (var panel in panels)
            {
                panel.GetComponent<Panel>().CompletePanel();
            }

            GameManager gameManager = GameManager.Instance;
            // The clear is stored before the leaderboard submissions, which read the updated
            // totals.
            gameManager.PlayStageMode.UpdateCompleteStates(gameManager.PlayStageLevel, gameManager.PlayStageNumber);
            LeaderboardAchievementManager.SubmitLeaderboardCompleteCount();
            LeaderboardAchievementManager.SubmitAchievement(gameManager.PlayStageMode, gameManager.PlayStageLevel);
        }

        /// <summary>
        /// Called by the completion animation; the guard ignores repeat calls until StartGame
        /// resets it.
        /// </summary>
        public void CallbackFinishCompleteAnimation()
        {
            if (isFinishCompelteAnimationCalled)
            {
                return;
            }
            isFinishCompelteAnimationCalled = true;

            DialogManager dialogManager = DialogManager.Instance;
            ItemInfoObject itemInfoObject = ItemInfoObject.Instance;
            TextManager textManager = TextManager.Instance;
            GameManager gameManager = GameManager.Instance;

            bool showReviewDialog = false;
            int reviewControlCount = PreferenceManager.ReviewControlCount;
            // With a stored value of 18 the counter becomes 19 and is saved with no dialog. With
            // 19 it reaches 20, the dialog shows, and 0 is saved.
            if (reviewControlCount != ReviewControllCountNever)
            {
                ++reviewControlCount;

                if (reviewControlCount >= ReviewRequestByNumberOfPlayingGames)
                {
                    showReviewDialog = true;
                    reviewControlCount = 0;
                }

                PreferenceManager.ReviewControlCount = reviewControlCount;
            }

            // The hint reward is granted only on the first clear of a hint stage.
            bool showHintAnim = !isAlreadyCompletedStage && gameManager.IsHintStage();
            // When a review or hint dialog will follow, the complete dialog's buttons stay off, and
            // the destroy handlers below turn them back on once no result dialogs are left.
            bool hasResultDialog = showHintAnim || showReviewDialog;

            AdSwitcher.HideBanner();
            CompleteDialogController completeDialogController;


            if (itemInfoObject.HasRemoveAdsItem)
            {
                completeDialogController = dialogManager.ShowCompleteNoAdsDialog(OnNextClick, hasResultDialog);
            }
            else
            {
                completeDialogController = dialogManager.ShowCompleteDialog(OnNextClick, hasResultDialog);
            }
            
            if (showReviewDialog)
            {
                var dialog = dialogManager.ShowReviewDialog();
                // Both destroy handlers check ResultDialogCount, so whichever result dialog closes
                // last restores the rectangle ad and the complete dialog's buttons.
                dialog.OnDestroyAsObservable().Subscribe(_ => 
                {
                    if (dialogManager.ResultDialogCount == 0)
                    {
                        AdSwitcher.ShowRectangle();
                        completeDialogController.Interactable(true);
                    }
                });
            }

            if (showHintAnim)
            {
                // The hint item is added and saved at once, before its dialog appears 800 ms
                // later.
                itemInfoObject.AddHintItem(1);
                itemInfoObject.Save();

                // AddTo(this) disposes the delayed dialog if the controller is destroyed first.
                Observable.Return(Unit.Default).Delay(TimeSpan.FromMilliseconds(800)).Subscribe(_ =>
                {
                    var dialog = dialogManager.ShowHintGetIconDialog(1);
                    dialog.OnDestroyAsObservable().Subscribe(__ =>
                    {
                        if (dialogManager.ResultDialogCount == 0)
                        {
                            AdSwitcher.ShowRectangle();
                            completeDialogController.Interactable(true);
                        }
                    });
                }).AddTo(this);
            }
        }

        void OnNextClick()
        {
            SoundManager.Instance.PlaySE("se_select");
            AdSwitcher.ShowAndLoadBanner();

            ItemInfoObject itemInfoObject = ItemInfoObject.Instance;
            if (itemInfoObject.HasRemoveAdsItem)
            {
                VisitNext();
                return;
            }

            // Interstitials are skipped until the all-stage clear count reaches
            // StageCountOfInitialNoAds.
            if (PreferenceManager.StageCompleteCountOfAll < GameConst.StageCountOfInitialNoAds)
            {
                VisitNext();
                return;
            }

            StartCoroutine(DelayAFrame());
        }

        IEnumerator DelayAFrame()
        {
            // Adが出てすぐにInterstitialが出るとAdが同時に出てしまう
            // DelayAFrameをすればAdの出現アニメーションが出現アニメーションが終了する
            yield return null;
            // Interstitials are enabled only around this call; OnCloseInterstitialNext enables
            // them again when the ad closes.
            AdSwitcher.EnableInterstitial = true;
            AdSwitcher.ShowInterstitialNext(OnCloseInterstitialNext);
            AdSwitcher.EnableInterstitial = false;
        }

        void VisitNext()
        {
            // The cleared stage and its time are logged before the next stage replaces them.
            {
                var gameManager = GameManager.Instance;
                GAWrapper.LogStageEvent(GAWrapper.EventAction.clear_stage,
                    gameManager.PlayStageMode,
                    gameManager.PlayStageLevel,
                    gameManager.PlayStageNumber);
                GAWrapper.LogStageEvent(GAWrapper.EventAction.clear_time,
                    gameManager.PlayStageMode,
                    gameManager.PlayStageLevel,
                    gameManager.PlayStageNumber,
                    playingTime.PastTimeSec);
            }

            // After the last stage of the last level, the main page moves to the next mode. Master
            // has no case, so MainPageIndex keeps its previous value there.
            if (GameManager.Instance.PlayStageNumber >= GameConst.MaxStage)
            {
                if (GameManager.Instance.PlayStageLevel >= GameConst.LevelCount)
                {
                    switch (GameManager.Instance.PlayStageMode)
                    {
                        case StageMode.Beginner:
                            GameManager.Instance.MainPageIndex = StageMode.Expert.GetPageIndex();
                            break;
                        case StageMode.Expert:
                            GameManager.Instance.MainPageIndex = StageMode.Professional.GetPageIndex();
                            break;
                        case StageMode.Professional:
                            GameManager.Instance.MainPageIndex = StageMode.Master.GetPageIndex();
                            break;
                    }
                }
                else
                {
                    GameManager.Instance.MainPageIndex = GameManager.Instance.PlayStageMode.GetPageIndex();
                }

                SceneHelper.LoadMainScene();
            }
            else
            {
                // The number is incremented before StartGame, which reads it to build the next
                // stage.
                ++GameManager.Instance.PlayStageNumber;
                stageCreator.Clear();
                StartGame();
            }
        }

        /// <summary>
        /// Continues to the next stage whatever the ad result or skip flag.
        /// </summary>
        public void OnCloseInterstitialNext(AdConfig adConfig, bool result, bool isSkip)
        {
            AdSwitcher.EnableInterstitial = true;
            VisitNext();
        }


        /// <summary>
        /// GUI buttons call this to ignore clicks outside Play.
        /// </summary>
        public bool IsEnableGUI()
        {
            return state == State.Play;
        }


        public void SetPause(bool pause)
        {
            // Unpausing always returns to Play, whichever state was current.
            state = pause ? State.Pause : State.Play;
        }

        public void CallbackFinishStartAnimation()
        {
            state = State.Play;
        }

        public void ShowHint()
        {
            SoundManager.Instance.PlaySE("se_button_hint");
            // Hint blocks touches and GUI clicks until ShowHintCoroutine sets Play again.
            state = State.Hint;
            ++consumeHintPerGame;
            StartCoroutine(ShowHintCoroutine());

            {
                var gameManager = GameManager.Instance;
                GAWrapper.LogStageEvent(GAWrapper.EventAction.use_hint,
                    gameManager.PlayStageMode,
                    gameManager.PlayStageLevel,
                    gameManager.PlayStageNumber);
            }
        }

        /// <summary>
        /// Five steps run 0.07 s apart, each revealing the panel whose OrderNum equals orderDraw.
        /// Starting at order 2, one hint reveals orders 2 to 6 and stores 7. A step with no
        /// matching panel reveals nothing and leaves the order unchanged.
        /// </summary>
        IEnumerator ShowHintCoroutine()
        {
            var startPanel = historyPanel[0];
            startPanel.UpdatePanel(historyPanel, CountPanel, true);

            int orderDraw = hintStartOrder;
            Panel prevPanel = hintPrevPanel;

            var objPanels = GameObject.FindGameObjectsWithTag("Panel");

            for (int i = 0; i < 5; ++i)
            {
                yield return new WaitForSeconds(0.07f);

                foreach (var objPanel in objPanels)
                {
                    var panel = objPanel.GetComponent<Panel>();
                    if (orderDraw != panel.OrderNum)
                    {
                        continue;
                    }

                    panel.ShowHint(prevPanel);
                    orderDraw++;
                    prevPanel = panel;
                    break;
                }
            }

            hintStartOrder = orderDraw;
            hintPrevPanel = prevPanel;
            state = State.Play;
        }

        /// <summary>
        /// Only logs the exit and the elapsed time; the caller loads the next scene.
        /// </summary>
        public void ExitStage()
        {
            var gameManager = GameManager.Instance;

            GAWrapper.LogStageEvent(GAWrapper.EventAction.exit_stage,
                gameManager.PlayStageMode,
                gameManager.PlayStageLevel,
                gameManager.PlayStageNumber);

            GAWrapper.LogStageEvent(GAWrapper.EventAction.exit_time,
                gameManager.PlayStageMode,
                gameManager.PlayStageLevel,
                gameManager.PlayStageNumber,
                playingTime.PastTimeSec);
        }
    }
}
