/*
 * Keeps game settings and per-mode stage progress in CryptPlayerPrefs, exposing each value as a
 * static property or Get/Set pair so code reads it without an instance. Per-level values use a key
 * built by GetLevelSuffixKey from a base key and the level number, giving one stored entry per
 * level. The four modes, Beginner, Expert, Professional and Master, repeat one pattern. Setting a
 * per-level complete count recomputes and stores that mode's summary, and StageCompleteCountOfAll
 * adds the four summaries. The default passed to each read applies when nothing has been stored
 * under its key.
 */
using Belravio;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// アプリ内保存されるデータを管理するクラス.
    /// </summary>
    public class PreferenceManager : MonoBehaviour
    {
        #region Sound keys

        /// <summary>
        /// These strings are the stored keys; renaming one leaves existing saved values under the
        /// old key, and reads fall back to their defaults.
        /// </summary>
        private const string KeyEnableSound = "KeyEnableSound";
        #endregion
        #region Unlocked state keys

        /// <summary>
        /// The stored key is KeyPrevPlayMode rather than the constant's name; keep the string as it
        /// is so saved data still matches.
        /// </summary>
        private const string KeyLastPlayMode = "KeyPrevPlayMode";
        private const string KeyReviewControlCount = "KeyReviewControlCount";
        private const string KeyVideoAdHintCount = "KeyVideoAdHintCount";
        private const string KeyVideoAdFrequency = "KeyVideoAdFrequency";
        private const string KeyInterstitialNextCount = "KeyInterstitialNextCount";
        private const string KeyInterstitialNextFrequency = "KeyInterstitialNextFrequency";
        private const string KeyEnableHintBlink = "KeyEnableHintBlink";
        #endregion
        #region Stage complete state keys for beginner

        /// <summary>
        /// Base keys for per-level entries; GetLevelSuffixKey appends the level, so
        /// KeyUnlockedMaxStageBeginner for level 2 is stored as KeyUnlockedMaxStageBeginner-2.
        /// </summary>
        private const string KeyUnlockedMaxStageBeginner = "KeyUnlockedMaxStageBeginner";
        private const string KeyStageCompleteStateBeginner = "KeyStageCompleteStateBeginner";
        private const string KeyStageCompleteCountBeginner = "KeyStageCompleteCountBeginner";
        /// <summary>
        /// A single key without a level suffix that holds the Beginner total, kept in step by
        /// SetStageCompleteCountBeginner.
        /// </summary>
        private const string KeyStageCompleteCountSummaryBeginner = "KeyStageCompleteCountSummaryBeginner";
        #endregion
        #region Stage complete state keys for intermediate

        /// <summary>
        /// Expert keys follow the Beginner layout and add a released flag.
        /// </summary>
        private const string KeyUnlockedMaxStageExpert = "KeyUnlockedMaxStageExpert";
        private const string KeyStageCompleteStateExpert = "KeyStageCompleteStateExpert";
        private const string KeyStageCompleteCountExpert = "KeyStageCompleteCountExpert";
        private const string KeyStageCompleteCountSummaryExpert = "KeyStageCompleteCountSummaryExpert";
        /// <summary>
        /// Beginner has no such key, so only Expert, Professional and Master store a released flag.
        /// </summary>
        private const string KeyReleasedExpert = "KeyReleasedExpert";
        #endregion
        #region Stage complete state keys for expert

        /// <summary>
        /// Same layout as the Expert keys, for Professional.
        /// </summary>
        private const string KeyUnlockedMaxStageProfessional = "KeyUnlockedMaxStageProfessional";
        private const string KeyStageCompleteStateProfessional = "KeyStageCompleteStateProfessional";
        private const string KeyStageCompleteCountProfessional = "KeyStageCompleteCountProfessional";
        private const string KeyStageCompleteCountSummaryProfessional = "KeyStageCompleteCountSummaryProfessional";
        private const string KeyReleasedProfessional = "KeyReleasedProfessional";
        #endregion
        #region Stage complete state keys for master

        /// <summary>
        /// Same layout as the Expert keys, for Master.
        /// </summary>
        private const string KeyUnlockedMaxStageMaster = "KeyUnlockedMaxStageMaster";
        private const string KeyStageCompleteStateMaster = "KeyStageCompleteStateMaster";
        private const string KeyStageCompleteCountMaster = "KeyStageCompleteCountMaster";
        private const string KeyStageCompleteCountSummaryMaster = "KeyStageCompleteCountSummaryMaster";
        private const string KeyReleasedMaster = "KeyReleasedMaster";
        #endregion
        #region Sound properties

        /// <summary>
        /// サウンドが有効かどうか
        /// </summary>
        public static bool EnableSound
        {
            // Sound counts as on until false has been stored.
            get { return CryptPlayerPrefs.GetBool(KeyEnableSound, true); }
            set
            {
                CryptPlayerPrefs.SetBool(KeyEnableSound, value);
            }
        }
        #endregion
        #region Unlocked state properties

        /// <summary>
        /// 前に遊んだモード
        /// </summary>
        public static StageMode LastPlayMode
        {
            // Stored as the enum's integer value; with nothing stored, the default 0 is cast to
            // StageMode, giving the member whose value is 0.
            get { return (StageMode)CryptPlayerPrefs.GetInt(KeyLastPlayMode, 0); }
            set
            {
                // The cast keeps any enum value, so reading it back restores the same member.
                CryptPlayerPrefs.SetInt(KeyLastPlayMode, (int)value);
            }
        }

        /// <summary>
        /// レビュー催促フラグのコントロールをする
        /// 1以上 はレビュー管理ページを表示
        /// 0 以下はレビューページを表示
        /// </summary>
        public static int ReviewControlCount
        {
            get
            {
                // With nothing stored the default 0 applies, which the rule above maps to the
                // review page.
                return CryptPlayerPrefs.GetInt(KeyReviewControlCount, 0);
            }
            set
            {
                CryptPlayerPrefs.SetInt(KeyReviewControlCount, value);
            }
        }

        public static bool EnableHintBlink
        {
            get
            {
                // Blinking stays enabled until false is stored.
                return CryptPlayerPrefs.GetBool(KeyEnableHintBlink, true);
            }
            set
            {
                CryptPlayerPrefs.SetBool(KeyEnableHintBlink, value);
            }
        }
        /// <summary>
        /// 全レベル、全面込みでクリア済みの面数
        /// </summary>
        public static int StageCompleteCountOfAll
        {
            get
            {
                // Adds the four stored mode summaries instead of recounting levels, so the total
                // is only as current as each mode's last SetStageCompleteCount call.
                return StageCompleteCountSummaryBeginner + StageCompleteCountSummaryExpert
                    + StageCompleteCountSummaryMaster + StageCompleteCountSummaryProfessional;
            }
        }
        #endregion
        #region Stage complete state properties for beginner

        public static int GetUnlockedMaxStageBeginner(int level)
        {
            // A level never saved reads as GameConst.InitialUnlockedMaxStage, so each level starts
            // from that value.
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyUnlockedMaxStageBeginner, level), GameConst.InitialUnlockedMaxStage);
        }

        public static void SetUnlockedMaxStageBeginner(int level, int value)
        {
            // Only this level's entry changes; other levels and other modes keep their own keys.
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyUnlockedMaxStageBeginner, level), value);
        }

        public static bool[] GetStageCompleteStateBeginner(int level)
        {
            // For a level with no stored array, the defaults built from GameConst.MaxStage and
            // false apply.
            return CryptPlayerPrefs.GetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateBeginner, level), GameConst.MaxStage, false);
        }

        public static void SetStageCompleteStateBeginner(int level, bool[] value)
        {
            CryptPlayerPrefs.SetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateBeginner, level), value);
        }

        public static int GetStageCompleteCountBeginner(int level)
        {
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyStageCompleteCountBeginner, level), 0);
        }

        public static void SetStageCompleteCountBeginner(int level, int value)
        {
            // The level's count is written first because the loop below reads every level back
            // from storage, this one included.
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyStageCompleteCountBeginner, level), value);
            var countSummary = 0;
            // Levels run from 1 to GameConst.LevelCount to match the suffix keys; with LevelCount
            // 3 and stored counts 4, 0 and 2, the summary becomes 6.
            for (int i = 0; i < GameConst.LevelCount; i++)
            {
                var lvl = i + 1;
                countSummary += GetStageCompleteCountBeginner(lvl);
            }
            // The summary setter is private and this is the only place that writes the Beginner
            // total, so it changes only through per-level count updates.
            PreferenceManager.StageCompleteCountSummaryBeginner = countSummary;
        }

        public static int StageCompleteCountSummaryBeginner
        {
            get { return CryptPlayerPrefs.GetInt(KeyStageCompleteCountSummaryBeginner, 0); }
            private set
            {
                CryptPlayerPrefs.SetInt(KeyStageCompleteCountSummaryBeginner, value);
            }
        }
        #endregion
        #region Stage complete state properties for intermediate

        public static int GetUnlockedMaxStageExpert(int level)
        {
            // Same default as the Beginner getter, so unplayed Expert levels also start at
            // GameConst.InitialUnlockedMaxStage.
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyUnlockedMaxStageExpert, level), GameConst.InitialUnlockedMaxStage);
        }

        public static void SetUnlockedMaxStageExpert(int level, int value)
        {
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyUnlockedMaxStageExpert, level), value);
        }

        public static bool[] GetStageCompleteStateExpert(int level)
        {
            return CryptPlayerPrefs.GetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateExpert, level), GameConst.MaxStage, false);
        }

        public static void SetStageCompleteStateExpert(int level, bool[] value)
        {
            CryptPlayerPrefs.SetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateExpert, level), value);
        }

        public static int GetStageCompleteCountExpert(int level)
        {
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyStageCompleteCountExpert, level), 0);
        }

        public static void SetStageCompleteCountExpert(int level, int value)
        {
            // Same recompute as the Beginner version: the stored total is rebuilt from every level
            // each time one level's count is set.
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyStageCompleteCountExpert, level), value);
            var countSummary = 0;
            for (int i = 0; i < GameConst.LevelCount; i++)
            {
                var lvl = i + 1;
                countSummary += GetStageCompleteCountExpert(lvl);
            }
            // Only this method writes the Expert total, through the private setter.
            PreferenceManager.StageCompleteCountSummaryExpert = countSummary;
        }

        public static int StageCompleteCountSummaryExpert
        {
            get { return CryptPlayerPrefs.GetInt(KeyStageCompleteCountSummaryExpert, 0); }
            private set
            {
                CryptPlayerPrefs.SetInt(KeyStageCompleteCountSummaryExpert, value);
            }
        }

        public static bool ReleasedExpert
        {
            get
            {
                // Defaults to false, so Expert counts as not released until true is stored.
                return CryptPlayerPrefs.GetBool(KeyReleasedExpert, false);
            }
            set
            {
                CryptPlayerPrefs.SetBool(KeyReleasedExpert, value);
            }
        }
        #endregion
        #region Stage complete state properties for expert

        public static int GetUnlockedMaxStageProfessional(int level)
        {
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyUnlockedMaxStageProfessional, level), GameConst.InitialUnlockedMaxStage);
        }

        public static void SetUnlockedMaxStageProfessional(int level, int value)
        {
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyUnlockedMaxStageProfessional, level), value);
        }

        public static bool[] GetStageCompleteStateProfessional(int level)
        {
            return CryptPlayerPrefs.GetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateProfessional, level), GameConst.MaxStage, false);
        }

        public static void SetStageCompleteStateProfessional(int level, bool[] value)
        {
            CryptPlayerPrefs.SetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateProfessional, level), value);
        }

        public static int GetStageCompleteCountProfessional(int level)
        {
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyStageCompleteCountProfessional, level), 0);
        }

        public static void SetStageCompleteCountProfessional(int level, int value)
        {
            // Writes this level before the loop reads all levels back to rebuild the Professional
            // total.
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyStageCompleteCountProfessional, level), value);
            var countSummary = 0;
            for (int i = 0; i < GameConst.LevelCount; i++)
            {
                var lvl = i + 1;
                countSummary += GetStageCompleteCountProfessional(lvl);
            }
            PreferenceManager.StageCompleteCountSummaryProfessional = countSummary;
        }

        public static int StageCompleteCountSummaryProfessional
        {
            get { return CryptPlayerPrefs.GetInt(KeyStageCompleteCountSummaryProfessional, 0); }
            private set
            {
                CryptPlayerPrefs.SetInt(KeyStageCompleteCountSummaryProfessional, value);
            }
        }

        public static bool ReleasedProfessional
        {
            get
            {
                // Defaults to false until true is stored.
                return CryptPlayerPrefs.GetBool(KeyReleasedProfessional, false);
            }
            set
            {
                CryptPlayerPrefs.SetBool(KeyReleasedProfessional, value);
            }
        }
        #endregion
        #region Stage complete state properties for master

        public static int GetUnlockedMaxStageMaster(int level)
        {
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyUnlockedMaxStageMaster, level), GameConst.InitialUnlockedMaxStage);
        }

        public static void SetUnlockedMaxStageMaster(int level, int value)
        {
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyUnlockedMaxStageMaster, level), value);
        }

        public static bool[] GetStageCompleteStateMaster(int level)
        {
            return CryptPlayerPrefs.GetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateMaster, level), GameConst.MaxStage, false);
        }

        public static void SetStageCompleteStateMaster(int level, bool[] value)
        {
            CryptPlayerPrefs.SetBoolArray(GetLevelSuffixKey(KeyStageCompleteStateMaster, level), value);
        }

        public static int GetStageCompleteCountMaster(int level)
        {
            return CryptPlayerPrefs.GetInt(GetLevelSuffixKey(KeyStageCompleteCountMaster, level), 0);
        }

        public static void SetStageCompleteCountMaster(int level, int value)
        {
            // Writes this level before the loop reads all levels back to rebuild the Master total.
            CryptPlayerPrefs.SetInt(GetLevelSuffixKey(KeyStageCompleteCountMaster, level), value);
            var countSummary = 0;
            for (int i = 0; i < GameConst.LevelCount; i++)
            {
                var lvl = i + 1;
                countSummary += GetStageCompleteCountMaster(lvl);
            }
            PreferenceManager.StageCompleteCountSummaryMaster = countSummary;
        }

        public static int StageCompleteCountSummaryMaster
        {
            get { return CryptPlayerPrefs.GetInt(KeyStageCompleteCountSummaryMaster, 0); }
            private set
            {
                CryptPlayerPrefs.SetInt(KeyStageCompleteCountSummaryMaster, value);
            }
        }

        public static bool ReleasedMaster
        {
            get
            {
                // Defaults to false until true is stored.
                return CryptPlayerPrefs.GetBool(KeyReleasedMaster, false);
            }
            set
            {
                CryptPlayerPrefs.SetBool(KeyReleasedMaster, value);
            }
        }
        #endregion
        #region Helper methods

        private static string GetLevelSuffixKey(string key, int level)
        {
            // A hyphen joins key and level, so KeyStageCompleteCountMaster with level 3 becomes
            // KeyStageCompleteCountMaster-3; changing this format leaves all saved per-level
            // values under keys that are no longer read.
            return string.Format("{0}-{1}", key, level);
        }
        #endregion
    }
}
