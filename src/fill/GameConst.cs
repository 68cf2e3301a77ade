/*
 * Gathers fixed game tuning numbers, such as stage counts, unlock steps, ad-related counts and the
 * largest panel grid. All are compile-time constants except MaxPanel, which is readonly because
 * Vector2 can't be const.
 */
using UnityEngine;

namespace fill
{
    public static class GameConst
    {
        public const int InitialUnlockedMaxStage = 3;
        public const int AddingStageUnlock = 3;
        public const int DefaultVideoAdHintCount = 4;
        public const int DefaultInterstitialNextFrequency = 3;
        public const int LevelCount = 5;
        public const int MaxStage = 100;
        public const int ModeReleaseCompleteCount = 250;
        public const int StageCountOfInitialNoAds = 3;
        public static readonly Vector2 MaxPanel = new Vector2(6, 8);
    }
}
