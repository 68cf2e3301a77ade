using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace fill
{
	public static class LeaderboardAchievementManager
	{
		public static void Authenticate()
		{
			if (!Social.localUser.authenticated)
			{
				#if UNITY_ANDROID
				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				                                        .Build();
				PlayGamesPlatform.InitializeInstance(config);
				PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
				// Activate our implementation
				PlayGamesPlatform.Activate();
				#endif
				Social.localUser.Authenticate(DefaultCallBack);
			}
		}

		public static void ShowLeaderboard()
		{
			Authenticate();
			Social.ShowLeaderboardUI();
		}

		public static void ShowAchievement()
		{
			Authenticate();
			Social.ShowAchievementsUI();
		}

		public static readonly Action<bool> DefaultCallBack = (success) => { };

		private static readonly GPGSIds gpgsIds = new GPGSIds();

		public static void SubmitLeaderboardCompleteCount()
		{
			if (!Social.localUser.authenticated)
				return;

			// 全モードクリアした面の合計
			var totalCount =
				StageModeExtension.GetCompleteCountSummary(StageMode.Beginner) +
				StageModeExtension.GetCompleteCountSummary(StageMode.Expert) +
				StageModeExtension.GetCompleteCountSummary(StageMode.Professional) +
				StageModeExtension.GetCompleteCountSummary(StageMode.Master);

			Social.ReportScore(totalCount,
					   "YOUR_LEADERBOARD_ID",
					   DefaultCallBack);
		}

		public static void SubmitAchievement(StageMode stageMode, int level)
		{
			if (!Social.localUser.authenticated)
				return;

			// 現在クリアしたstageMode,stage
			var completeCount = StageModeExtension.GetCompleteCount(stageMode, level);
			// stageMode全体でのクリアした数
			var completeCountMode = StageModeExtension.GetCompleteCountSummary(stageMode);
			// 全モードクリアした面の合計
			var completeCountAll =
				StageModeExtension.GetCompleteCountSummary(StageMode.Beginner) +
				StageModeExtension.GetCompleteCountSummary(StageMode.Expert) +
				StageModeExtension.GetCompleteCountSummary(StageMode.Professional) +
				StageModeExtension.GetCompleteCountSummary(StageMode.Master);


			#if UNITY_ANDROID
			ReportProgressAndroid(stageMode, level, completeCount, completeCountMode, completeCountAll);
			#elif UNITY_IOS
			ReportProgressiOS(stageMode, level, completeCount, completeCountMode, completeCountAll);
			#endif
		}

		private static void ReportProgressAndroid(StageMode stageMode, int level, int completeCount, int completeCountMode, int completeCountAll)
		{
			// mode and level
			var FirstID = getAchievementResourceIdFirst(stageMode, level);
			var TenID = getAchievementResourceId10(stageMode, level);
			var FiftyID = getAchievementResourceId50(stageMode, level);
			var CompleteID = getAchievementResourceIdLevelAll(stageMode, level);
			// mode
			var ModeAll = getAchievementResourceIdModeAll(stageMode);
			var AllID = AchievementIdByKey("achievement_clear_all_stages");

			ReportProgress(FirstID, 100.0);
			ReportProgress(TenID, GetProgressAchievement(completeCount, 10));
			ReportProgress(FiftyID, GetProgressAchievement(completeCount, 50));
			ReportProgress(CompleteID, GetProgressAchievement(completeCount, 100));
			ReportProgress(ModeAll, GetProgressAchievement(completeCountMode, 500));
			ReportProgress(AllID, GetProgressAchievement(completeCountAll, 500 * Enum.GetNames(typeof(StageMode)).Length));
		}

		private static void ReportProgress(string achievementID, double progress)
		{
			Social.ReportProgress(achievementID, progress, DefaultCallBack);
		}
		private static string AchievementIdByKey(string achievementKey)
		{
			Type type = gpgsIds.GetType();
			var field = type.GetField(achievementKey);
			return (string)field.GetValue(gpgsIds);
		}

		public static string getAchievementResourceIdFirst(StageMode mode, int level)
		{
			var key = "achievement_clear_" + StageModeExtension.GetLowerName(mode) + "lv"
			          + level + "_first_stage";
			return AchievementIdByKey(key);
		}
		public static string getAchievementResourceId10(StageMode mode, int level)
		{
			var key = "achievement_clear_" + StageModeExtension.GetLowerName(mode) + "lv"
			+ level + "_10_stages";
			return AchievementIdByKey(key);
		}
		public static string getAchievementResourceId50(StageMode mode, int level)
		{
			var key = "achievement_clear_" + StageModeExtension.GetLowerName(mode) + "lv"
			+ level + "_50_stages";
			return AchievementIdByKey(key);
		}
		public static string getAchievementResourceIdLevelAll(StageMode mode, int level)
		{
			var key = "achievement_clear_all_" + StageModeExtension.GetLowerName(mode) + "lv"
			+ level + "_stages";
			return AchievementIdByKey(key);
		}
		public static string getAchievementResourceIdModeAll(StageMode mode)
		{
			var key = "achievement_clear_all_" + StageModeExtension.GetLowerName(mode) + "_stages";
			return AchievementIdByKey(key);
		}

		private static void ReportProgressiOS(StageMode stageMode, int level, int completeCount, int completeCountMode, int completeCountAll)
		{
			// mode and level
			var mode = StageModeExtension.GetName(stageMode).ToLower();
			var firstStageID = String.Format("clear_{0}_lv{1}_1_stages", mode, level);
			var tenStageID = String.Format("clear_{0}_lv{1}_10_stages", mode, level);
			var fiftyStageID = String.Format("clear_{0}_lv{1}_50_stages", mode, level);
			var completeStageID = String.Format("clear_{0}_lv{1}_100_stages", mode, level);

			// mode
			var modeAllID = String.Format("clear_{0}_500_stages", mode);
			var allStageID = "clear_2000_stages";

			ReportProgress(firstStageID, 100.0);
			ReportProgress(tenStageID, GetProgressAchievement(completeCount, 10));
			ReportProgress(fiftyStageID, GetProgressAchievement(completeCount, 50));
			ReportProgress(completeStageID, GetProgressAchievement(completeCount, 100));
			ReportProgress(modeAllID, GetProgressAchievement(completeCountMode, 500));
			ReportProgress(allStageID, GetProgressAchievement(completeCountAll, 500 * Enum.GetNames(typeof(StageMode)).Length));
		}

		private static double GetProgressAchievement(int count, int total)
		{
			var progress = (double)count / total * 100.0;
			return (100.0 < progress) ? 100.0 : progress;
		}
	}
}
