/*
 * Adds StageMode extension methods that give display names, the mode that must be cleared before
 * another unlocks, and per-mode access to the PreferenceManager stores of completion flags,
 * unlocked maximum and completion counts. GetName and the PreferenceManager accessors switch over
 * the four modes and throw InvalidOperationException for any other value. UpdateCompleteStates
 * chains these accessors. It reads a level's flags, marks one stage, widens the unlocked range,
 * recounts and writes all three values back. It then releases the next mode once the mode's
 * summary count reaches GameConst.ModeReleaseCompleteCount.
 */
using System;
using System.Collections.Generic;

namespace fill
{
    public static class StageModeExtension
    {
        /// <summary>
        /// Maps a mode to its prerequisite: Expert needs Beginner, Professional needs Expert and
        /// Master needs Professional. Beginner has no entry.
        /// </summary>
        private static readonly Dictionary<StageMode, StageMode> necessaryUnlockMode;

        static StageModeExtension()
        {
            necessaryUnlockMode = new Dictionary<StageMode, StageMode>();
            necessaryUnlockMode.Add(StageMode.Expert, StageMode.Beginner);
            necessaryUnlockMode.Add(StageMode.Master, StageMode.Professional);
            necessaryUnlockMode.Add(StageMode.Professional, StageMode.Expert);
        }
        
        public static string GetName(this StageMode stageMode)
        {
            switch (stageMode)
            {
                case StageMode.Beginner:
                    return "Beginner";
                case StageMode.Expert:
                    return "Expert";
                case StageMode.Professional:
                    return "Professional";
                case StageMode.Master:
                    return "Master";
                default:
                    // Any value outside the four modes ends here, such as a cast from an undefined
                    // int.
                    throw new InvalidOperationException("Mode not found.");
            }
        }
        
        public static StageMode GetNecessaryUnlockMode(this StageMode stageMode)
        {
            // Uses the indexer, so a mode without an entry, Beginner included, throws
            // KeyNotFoundException rather than returning a default.
            return necessaryUnlockMode[stageMode];
        }

        public static string GetLowerName(this StageMode stageMode)
        {
            // Lowercases the display name, so Expert gives "expert". Any mode that GetName rejects
            // throws here too.
            return GetName(stageMode).ToLower();
        }
        
        public static int GetPageIndex(this StageMode stageMode)
        {
            // Shifts the enum's numeric value by one, so a mode whose value is 0 maps to page 1.
            return (int) stageMode + 1;
        }

        /// <summary>
        /// The four accessors below share this dispatch and pass level through to PreferenceManager
        /// unchecked.
        /// </summary>
        public static bool[] GetCompleteState(this StageMode stageMode, int level)
        {
            switch (stageMode)
            {
                case StageMode.Beginner:
                    return PreferenceManager.GetStageCompleteStateBeginner(level);
                case StageMode.Expert:
                    return PreferenceManager.GetStageCompleteStateExpert(level);
                case StageMode.Professional:
                    return PreferenceManager.GetStageCompleteStateProfessional(level);
                case StageMode.Master:
                    return PreferenceManager.GetStageCompleteStateMaster(level);
                default:
                    throw new InvalidOperationException("Mode not found.");
            }
        }

        public static int GetUnlockedMaxStage(this StageMode stageMode, int level)
        {
            switch (stageMode)
            {
                case StageMode.Beginner:
                    return PreferenceManager.GetUnlockedMaxStageBeginner(level);
                case StageMode.Expert:
                    return PreferenceManager.GetUnlockedMaxStageExpert(level);
                case StageMode.Professional:
                    return PreferenceManager.GetUnlockedMaxStageProfessional(level);
                case StageMode.Master:
                    return PreferenceManager.GetUnlockedMaxStageMaster(level);
                default:
                    throw new InvalidOperationException("Mode not found.");
            }
        }

        public static int GetCompleteCount(this StageMode stageMode, int level)
        {
            switch (stageMode)
            {
                case StageMode.Beginner:
                    return PreferenceManager.GetStageCompleteCountBeginner(level);
                case StageMode.Expert:
                    return PreferenceManager.GetStageCompleteCountExpert(level);
                case StageMode.Professional:
                    return PreferenceManager.GetStageCompleteCountProfessional(level);
                case StageMode.Master:
                    return PreferenceManager.GetStageCompleteCountMaster(level);
                default:
                    throw new InvalidOperationException("Mode not found.");
            }
        }

        public static int GetCompleteCountSummary(this StageMode stageMode)
        {
            switch (stageMode)
            {
                case StageMode.Beginner:
                    return PreferenceManager.StageCompleteCountSummaryBeginner;
                case StageMode.Expert:
                    return PreferenceManager.StageCompleteCountSummaryExpert;
                case StageMode.Professional:
                    return PreferenceManager.StageCompleteCountSummaryProfessional;
                case StageMode.Master:
                    return PreferenceManager.StageCompleteCountSummaryMaster;
                default:
                    throw new InvalidOperationException("Mode not found.");
            }
        }

        public static void UpdateCompleteStates(this StageMode stageMode, int level, int stageNumber)
        {
            // stageNumber is 1-based. A value of 0, or one past the array's length, throws
            // IndexOutOfRangeException.
            int index = stageNumber - 1;
            // The array is changed in place and then written back explicitly below, so the stored
            // flags update whether or not the getter returned a copy.
            bool[] stageCompleteStates = GetCompleteState(stageMode, level);
            stageCompleteStates[index] = true;
            
            // 次のステージをアンロックする
            var unlockedMaxStageIndex = stageNumber + GameConst.AddingStageUnlock;
            // The unlocked limit never shrinks. Clearing stage 3 proposes 3 +
            // GameConst.AddingStageUnlock, but a larger stored maximum wins, and the result is
            // capped at GameConst.MaxStage.
            int unlockedMaxStage = GetUnlockedMaxStage(stageMode, level);
            if (unlockedMaxStageIndex < unlockedMaxStage)
            {
                unlockedMaxStageIndex = unlockedMaxStage;
            }
            
            // 100ステージの場合はインデックスを100で止める
            if (unlockedMaxStageIndex > GameConst.MaxStage)
            {
                unlockedMaxStageIndex = GameConst.MaxStage;
            }

            // クリアしたステージの数を再計算する
            int stageCompleteCount = 0;
            // Counting every flag again, rather than adding one, keeps a replayed stage from being
            // counted twice.
            foreach(bool isComplete in stageCompleteStates)
            {
                if(isComplete)
                {
                    stageCompleteCount++;
                }
            }

            switch (stageMode)
            {
                case StageMode.Beginner:
                    // The state, unlock limit and count are all stored before the summary is read,
                    // so the release check runs after this level's values are saved.
                    PreferenceManager.SetStageCompleteStateBeginner(level, stageCompleteStates);
                    PreferenceManager.SetUnlockedMaxStageBeginner(level, unlockedMaxStageIndex);
                    PreferenceManager.SetStageCompleteCountBeginner(level, stageCompleteCount);

                    if (PreferenceManager.StageCompleteCountSummaryBeginner >= GameConst.ModeReleaseCompleteCount)
                    {
                        // Release flags are only ever set here, never cleared. Beginner releases
                        // Expert, Expert releases Professional and Professional releases Master.
                        PreferenceManager.ReleasedExpert = true;
                    }
                    break;
                case StageMode.Expert:
                    PreferenceManager.SetStageCompleteStateExpert(level, stageCompleteStates);
                    PreferenceManager.SetUnlockedMaxStageExpert(level, unlockedMaxStageIndex);
                    PreferenceManager.SetStageCompleteCountExpert(level, stageCompleteCount);

                    if (PreferenceManager.StageCompleteCountSummaryExpert >= GameConst.ModeReleaseCompleteCount)
                    {
                        PreferenceManager.ReleasedProfessional = true;
                    }
                    break;
                case StageMode.Professional:
                    PreferenceManager.SetStageCompleteStateProfessional(level, stageCompleteStates);
                    PreferenceManager.SetUnlockedMaxStageProfessional(level, unlockedMaxStageIndex);
                    PreferenceManager.SetStageCompleteCountProfessional(level, stageCompleteCount);

                    if (PreferenceManager.StageCompleteCountSummaryProfessional >= GameConst.ModeReleaseCompleteCount)
                    {
                        PreferenceManager.ReleasedMaster = true;
                    }
                    break;
                case StageMode.Master:
                    PreferenceManager.SetStageCompleteStateMaster(level, stageCompleteStates);
                    PreferenceManager.SetUnlockedMaxStageMaster(level, unlockedMaxStageIndex);
                    PreferenceManager.SetStageCompleteCountMaster(level, stageCompleteCount);
                    // Master is the last mode, so clearing its stages releases nothing.
                    break;
            }
        }
    }
}
