// Stands in for Unity's Social API (Social, UnityEngine.SocialPlatforms): calls go to the active
// platform; until one makes itself active (the Play Games stand-in does), a local platform with no
// game service answers that nothing succeeded.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ShowLeaderboardUI();

        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new NoService()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        // The platform before any is activated: no service, so nothing signs in or is reported.
        private class NoService : ISocialPlatform, ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public ILocalUser localUser
            {
                get { return this; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }

            public void ReportScore(long score, string board, Action<bool> callback)
            {
                callback(false);
            }

            public void ReportProgress(string achievementID, double progress, Action<bool> callback)
            {
                callback(false);
            }

            public void ShowLeaderboardUI()
            {
            }

            public void ShowAchievementsUI()
            {
            }
        }
    }
}
