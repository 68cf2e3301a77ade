/*
 * Sends Google Analytics events for game launch and resume, stage play, dialogs, daily bonus, shop
 * and a hint A/B test. Each event method except LogException builds an EventHitBuilder and passes
 * it to LogEventWithDimension, which attaches up to three custom dimensions (conversion value,
 * install version, A/B pattern) when they are available and then sends it, discarding any
 * exception from the send. LogException bypasses that path and sends directly without dimensions.
 */
using MiniJSON;
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace fill
{
    public static class GAWrapper
    {
        public enum EventAction
        {
            play_stage,
            clear_stage,
            clear_time,
            use_hint,
            exit_stage,
            exit_time,
        }

        public enum DialogEventAction
        {
            expert_unlock,
            request,
        }

        public enum DialogEventLabel
        {
            show,
            tap,
            review,
            erase,
            later,
        }

        public enum ShopLabel
        {
            tap,
            success,
            failure,
        }

        /// <summary>
        /// Custom dimension slot numbers used by LogEventWithDimension.
        /// </summary>
        static readonly int CustomFieldAppsFlyer = 1;
        static readonly int CustomFieldHintButtonAB = 2;
        static readonly int CustomFieldInstallVersion = 3;

        public static readonly int StageDataVersion = 1;
        public static readonly string CategoryFormatStageDataVersionInfo = "stage_data_version:{0}";
        /// <summary>
        /// Example: a mode name "m", level 3 and stage 7 give "m_Level3_stage_07"; D2 pads the
        /// stage to two digits but not the level.
        /// </summary>
        public static readonly string CategoryFormatModeAndStage = "{0}_Level{1}_stage_{2:D2}";
        static readonly string ReviewDialog = "review";
        static string DailyBonusDialog = "daily_bonus_dialog";
        static string DailyBonusDialogAction = "hint_get";
        static string ShopCategory = "shop";

        /// <summary>
        /// Evaluated on each access, so LogEventWithDimension queries it twice per event.
        /// </summary>
        static string AppsFlyerConversion
        {
            get { return MetricsInfoObject.Instance.ConversionValue(); }
        }

        /// <summary>
        /// Launch and resume share category and action and differ only in label, both with value 0.
        /// </summary>
        public static void LogLunchEvent()
        {
            LogEventWithDimension(new EventHitBuilder()
                .SetEventCategory("Google Analytics")
                .SetEventAction("Manual Instrumentation")
                .SetEventLabel("Game Launch")
                .SetEventValue(0));
        }

        public static void LogResumeEvent()
        {
            LogEventWithDimension(new EventHitBuilder()
                .SetEventCategory("Google Analytics")
                .SetEventAction("Manual Instrumentation")
                .SetEventLabel("Game Resume")
                .SetEventValue(0));
        }

        /// <summary>
        /// With StageDataVersion 1 this is "stage_data_version:1", the category of stage and A/B
        /// events.
        /// </summary>
        public static string StageDataVersionInfo
        {
            get
            {
                return string.Format(CategoryFormatStageDataVersionInfo, StageDataVersion);
            }
        }

        public static void LogStageEvent(EventAction action, StageMode mode, int level, int stage)
        {
            LogEventWithDimension(new EventHitBuilder()
               .SetEventCategory(StageDataVersionInfo)
               .SetEventAction(action.ToString())
               .SetEventLabel(string.Format(CategoryFormatModeAndStage, StageModeExtension.GetName(mode), level, stage)));
        }

        /// <summary>
        /// Overload that also records timeSec as the event value.
        /// </summary>
        public static void LogStageEvent(EventAction action, StageMode mode, int level, int stage, long timeSec)
        {
            LogEventWithDimension(new EventHitBuilder()
               .SetEventCategory(StageDataVersionInfo)
               .SetEventAction(action.ToString())
               .SetEventLabel(string.Format(CategoryFormatModeAndStage, StageModeExtension.GetName(mode), level, stage))
               .SetEventValue(timeSec));
        }

        static void LogEventWithDimension(EventHitBuilder builder)
        {
            // Each dimension is set only when its source is non-empty, so an event may carry any
            // subset of the three.
            if (!string.IsNullOrEmpty(AppsFlyerConversion))
            {
                builder.SetCustomDimension(CustomFieldAppsFlyer, AppsFlyerConversion);
            }

            string installVersion = ApplicationInfoObject.Instance.InstallVersion;
            if (!string.IsNullOrEmpty(installVersion))
            {
                builder.SetCustomDimension(CustomFieldInstallVersion, installVersion);
            }

            // The A/B pattern is added only while the movie-hint test is Active and the user's
            // value is a key of ABTestValueMap; any other value leaves slot 2 unset.
            var abTestState = ABTest.GetTestState(ABTestInitializer.ABTestMovieHint);
            if (abTestState == ABTest.ABTestState.Active)
            {
                string abTestValueCode;
                string abValue = ABTest.GetUserStringProperty(ABTestInitializer.ABTestMovieHint);
                if (ABTestValueMap.TryGetValue(abValue, out abTestValueCode))
                {
                    builder.SetCustomDimension(CustomFieldHintButtonAB, abTestValueCode);
                }
            }

            // Only the send is guarded; an exception from the dimension lookups above still
            // reaches the caller.
            try
            {
                GoogleAnalyticsV4.instance.LogEvent(builder);
            }
            catch (Exception)
            {    
            }
        }

        /// <summary>
        /// Built once at type initialisation, so the bundle version is fixed into both codes, e.g.
        /// appversion_&lt;version&gt;_pattern_a.
        /// </summary>
        static readonly Dictionary<string, string> ABTestValueMap = new Dictionary<string, string>()
        {
            { ABTestValue.A, string.Format("appversion_{0}_pattern_a", Version.BundleVersion) },
            { ABTestValue.B, string.Format("appversion_{0}_pattern_b", Version.BundleVersion) },
        };

        public static void LogDialogEvent(DialogEventAction action, DialogEventLabel label)
        {
            LogEventWithDimension(new EventHitBuilder()
                .SetEventCategory(ReviewDialog)
                .SetEventAction(action.ToString())
                .SetEventLabel(label.ToString()));
        }

        public static void LogDailyBonusEvent()
        {
            LogEventWithDimension(new EventHitBuilder()
                .SetEventCategory(DailyBonusDialog)
                .SetEventAction(DailyBonusDialogAction));
        }

        public static void LogShopEvent(string productId, ShopLabel label)
        {
            LogEventWithDimension(new EventHitBuilder()
                .SetEventCategory(ShopCategory)
                .SetEventAction(productId)
                .SetEventLabel(label.ToString()));
        }

        /// <summary>
        /// The event value is 1 when the player chose to watch movie ads and 0 otherwise.
        /// </summary>
        public static void LogABTest(StageMode mode, int level, int stage, bool watchMovieAds, string value)
        {
            LogEventWithDimension(new EventHitBuilder()
                .SetEventCategory(StageDataVersionInfo)
                .SetEventAction("tap_free_hint")
                .SetEventLabel(string.Format(CategoryFormatModeAndStage, StageModeExtension.GetName(mode), level, stage))
                .SetEventValue(watchMovieAds ? 1 : 0));
        }

        /// <summary>
        /// Not routed through LogEventWithDimension, so it carries no custom dimensions and has no
        /// try block.
        /// </summary>
        public static void LogException(string description)
        {
            GoogleAnalyticsV4.instance.LogException(new ExceptionHitBuilder()
                .SetExceptionDescription(description));
        }

        public static Dictionary<string, object> ParseConversion(string jsonString)
        {
            // The as cast yields null when the parsed JSON is not an object.
            return Json.Deserialize(jsonString) as Dictionary<string, object>;
        }
    }
}
