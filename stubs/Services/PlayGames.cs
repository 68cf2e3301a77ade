// Stands in for Google Play Games for Unity (GooglePlayGames, GooglePlayGames.BasicApi): no Play
// Games service, so the player signs in at once, scores and achievement progress are kept in
// memory and the leaderboard and achievements screens are logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private static PlayGamesClientConfiguration configuration;
        private readonly LocalUser user = new LocalUser();

        /// <summary>
        /// Every score reported so far (for tests).
        /// </summary>
        public static List<(string Board, long Score)> Scores { get; } = new List<(string Board, long Score)>();

        /// <summary>
        /// Highest progress reported per achievement id, in percent (for tests).
        /// </summary>
        public static Dictionary<string, double> Achievements { get; } = new Dictionary<string, double>();

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            configuration = config;
            instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// Makes Play Games the active social platform.
        /// </summary>
        public static void Activate()
        {
            if (instance == null)
            {
                InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
            }
            Social.Active = instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Scores.Add((board, score));
            }
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                double before;
                Achievements.TryGetValue(achievementID, out before);
                Achievements[achievementID] = Math.Max(before, Math.Min(progress, 100.0));
            }
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games: leaderboard screen");
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games: achievements screen");
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated)
                {
                    authenticated = true;
                    Debug.Log("Play Games: signed in");
                }
                callback(true);
            }
        }
    }
}
