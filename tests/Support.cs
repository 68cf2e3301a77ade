using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game as the host does, on fresh saved state unless told to keep it, and reads
    /// the stage data the way a player who knows the answer would.
    /// </summary>
    public static class Play
    {
        /// <summary>
        /// A new launch in this process: the game's per-launch statics and the stand-ins' records
        /// are put back as a new process would have them, then the host starts the game.
        /// </summary>
        public static void Launch(bool keepPrefs = false, string language = "English")
        {
            if (!keepPrefs)
            {
                PlayerPrefs.FilePath = null;
                PlayerPrefs.DeleteAll();
            }
            foreach (var type in new[] { typeof(ItemInfoObject), typeof(ApplicationInfoObject), typeof(MetricsInfoObject) })
            {
                type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            AdSwitcher.EnableInterstitial = true;
            AdManager.EnableInterstitialTopByResume = false;
            ABTest.ClearList();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AudioSource.Played.Clear();
            AdSwitcherInterstitial.Shown.Clear();
            GoogleAnalyticsV4.Events.Clear();
            NativeUtilsPlugin.Alerts.Clear();
            UnityPurchasing.Purchases.Clear();
            UnityPurchasing.Confirmed.Clear();
            GoogleAnalyticsV4.Exceptions.Clear();
            AppsFlyer.Calls.Clear();
            PlayGamesPlatform.Scores.Clear();
            PlayGamesPlatform.Achievements.Clear();
            Game.Launch(language);
        }

        /// <summary>Launches and closes the daily bonus dialog of a fresh install.</summary>
        public static void LaunchAndClose()
        {
            Launch();
            Game.Tap("okButton");
            Game.Wait(1);
        }

        /// <summary>Chooses a level on the main pages and opens one of its stages.</summary>
        public static void Enter(string mode, int level, int stage)
        {
            Game.Tap(mode + "/Level" + level);
            Game.Wait(1);
            Game.Tap(stage.ToString());
            Game.Wait(2);
        }

        /// <summary>The panels of a stage in solution order, by the names the board gives them.</summary>
        public static string[] Solution(string mode, int level, int stage)
        {
            var line = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Stages", mode, "Level" + level + ".txt"))[stage - 1];
            var fields = line.Split(' ');
            int x = int.Parse(fields[2]), y = int.Parse(fields[3]);
            var names = new List<string> { "Panel_" + x + "_" + y };
            foreach (var move in fields.Length > 4 ? fields[4] : "")
            {
                x += move == 'R' ? 1 : move == 'L' ? -1 : 0;
                y += move == 'U' ? 1 : move == 'D' ? -1 : 0;
                names.Add("Panel_" + x + "_" + y);
            }
            return names.ToArray();
        }

        public static string Screen()
        {
            return Game.ScreenText();
        }
    }
}
