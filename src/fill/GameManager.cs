/*
 * Holds the shared game state (main page, stage mode, level and stage number) in a singleton and
 * runs one-time setup. Setup caps the frame rate at 30, turns off multi-touch and resets the stage
 * to Beginner level 1, number 1. It also authenticates leaderboards, starts OneSignal with a
 * notification-opened handler and caches the display scale. IsHintStage asks the serialized
 * HintStageMaster about the current mode, level and number.
 */
using System;
using Belravio;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// Game玉
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        /// <summary>
        /// メインページ番号
        /// </summary>
        public int MainPageIndex { get; set; }

        /// <summary>
        /// プレイステージのモード
        /// </summary>
        public StageMode PlayStageMode { get; set; }

        /// <summary>
        /// プレイステージのレベル
        /// </summary>
        public int PlayStageLevel { get; set; }

        /// <summary>
        /// Backing field, so the setter can raise OnPlayStageNumberUpdate.
        /// </summary>
        int playStageNumber;

        /// <summary>
        /// プレイするステージのナンバー
        /// Gameページを開くときにStageManagerにステージ情報を渡すために使う。
        /// </summary>
        public int PlayStageNumber
        {
            get { return playStageNumber; }
            set
            {
                // The event fires on every set, even when the value is unchanged, so listeners
                // must tolerate repeats.
                playStageNumber = value;
                if (OnPlayStageNumberUpdate != null)
                {
                    OnPlayStageNumberUpdate();
                }
            }
        }

        public event Action OnPlayStageNumberUpdate;

        /// <summary>
        /// 画面解像度でのスケールを返す
        /// </summary>
        public float DisplayResolutionScale { get; private set; }

        /// <summary>
        /// Must be assigned in the inspector before IsHintStage is called.
        /// </summary>
        [SerializeField]
        private HintStageMaster hintStageMaster;

        protected override void Setup()
        {
            // Limits rendering to 30 frames per second for the whole app.
            Application.targetFrameRate = 30;

            Input.multiTouchEnabled = false;

            MainPageIndex = 0;
            PlayStageMode = StageMode.Beginner;
            PlayStageLevel = 1;
            // Setting through the property raises OnPlayStageNumberUpdate for any listener already
            // attached.
            PlayStageNumber = 1;

            LeaderboardAchievementManager.Authenticate();

            OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
                .HandleNotificationOpened(HandleNotificationOpened)
                .EndInit();

            // Read once here. The private setter means later readers see this cached value.
            DisplayResolutionScale = NativePlugin.GetDisplayResolutionScale();
        }

        public bool IsHintStage()
        {
            // The result depends on all three current values, so set mode, level and number before
            // asking.
            return hintStageMaster.IsHintStage(PlayStageMode, PlayStageLevel, PlayStageNumber);
        }

        /// <summary>
        /// ログ制御
        /// </summary>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        private static void SetOneSignalLog()
        {
            //ログ制御
            OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.DEBUG, OneSignal.LOG_LEVEL.NONE);
        }

        /// <summary>
        /// Notification受信処理
        /// </summary>
        /// <param name="result">Result.</param>
        void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
        }
    }
}
