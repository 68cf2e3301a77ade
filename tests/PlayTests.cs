/*
 * Plays Beginner stages end to end through the Host harness and checks what a clear sets off:
 * saved progress, leaderboard and achievement reports, analytics events, hint stock and per-stage
 * hint limits, the free video hint, the review and hint-reward dialogs, and interstitials between
 * stages. Clear draws a stage's full solution path and waits for the result. Panels reads the
 * screen text to list the panel names in one state, so most checks compare a solution path with
 * such a list. A button listed with [x] is blocked while another result dialog is open.
 */
using System.Linq;
using fill;
using GooglePlayGames;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        private static void Clear(int level, int stage)
        {
            Game.Draw(Play.Solution("Beginner", level, stage));
            Game.Wait(2);
        }

        private static string[] Panels(string state)
        {
            // Screen lines are split on spaces and read as panel, name and state, and lines whose
            // first word is not panel are skipped.
            return Play.Screen().Split('\n').Select(l => l.Trim().Split(' '))
                .Where(w => w[0] == "panel" && w[2] == state).Select(w => w[1]).ToArray();
        }

        [Fact]
        public void StageIsDrawnClearedSavedAndReported()
        {
            Play.LaunchAndClose();
            Play.Enter("Beginner", 1, 1);
            var path = Play.Solution("Beginner", 1, 1);
            // Drawing six panels and then drawing onto the third cuts the stroke there. Only the
            // first three panels stay filled and no complete dialog appears.
            Game.Draw(path.Take(6).ToArray());
            Game.Draw(path[2]);
            Assert.Equal(path.Take(3), Panels("filled"));
            Game.Wait(2);
            Assert.DoesNotContain("CompleteDialog", Play.Screen());

            // Continuing from the third panel finishes the path.
            Game.Draw(path.Skip(2).ToArray());
            Game.Wait(2);
            // The clear marks stage 1, unlocks stages up to 4 and raises the all-mode count to 1,
            // which is also the score sent to the leaderboard.
            Assert.True(StageMode.Beginner.GetCompleteState(1)[0]);
            Assert.Equal(4, StageMode.Beginner.GetUnlockedMaxStage(1));
            Assert.Equal(1, PreferenceManager.StageCompleteCountOfAll);
            Assert.Contains(("YOUR_LEADERBOARD_ID", 1L), PlayGamesPlatform.Scores);
            // After one clear the first-clear achievement reports 100 and the ten-clear
            // achievement reports 10.
            Assert.Equal(100.0, PlayGamesPlatform.Achievements[LeaderboardAchievementManager.getAchievementResourceIdFirst(StageMode.Beginner, 1)]);
            Assert.Equal(10.0, PlayGamesPlatform.Achievements[LeaderboardAchievementManager.getAchievementResourceId10(StageMode.Beginner, 1)]);
            Assert.Contains("se_clear", AudioSource.Played);
            var screen = Play.Screen();
            Assert.Contains("text CompleteDialog/modeText: Beginner", screen);
            Assert.Contains("text CompleteDialog/levelText: Level 1 - 1", screen);
            var level = Object.FindObjectsOfType<Text>().Single(t => t.name == "levelText");
            // The level text is tinted with Beginner level 1's stage colour.
            Assert.Equal(ColorUtil.GetStageColor(StageMode.Beginner, 1), level.color);
            Assert.DoesNotContain("[x]", screen);
        }

        [Fact]
        public void NextPlaysTheFollowingStage()
        {
            Play.LaunchAndClose();
            Play.Enter("Beginner", 1, 1);
            Clear(1, 1);
            Game.Tap("CompleteDialog/nextButton");
            Game.Wait(2);
            Assert.Contains("text GameCanvas/stageText: Level 1 - 2", Play.Screen());
            // Next loads stage 2 with only its starting panel filled and closes the dialog.
            Assert.Equal(Play.Solution("Beginner", 1, 2).Take(1), Panels("filled"));
            Assert.DoesNotContain("CompleteDialog", Play.Screen());
            Clear(1, 2);
            Assert.True(StageMode.Beginner.GetCompleteState(1)[1]);
        }

        [Fact]
        public void ClearEventsNameTheClearedStageAndItsTime()
        {
            Play.LaunchAndClose();
            Play.Enter("Beginner", 1, 1);
            // Waiting 10 seconds before solving puts clear_time between 10 and 15, and the label
            // uses the two-digit stage number.
            Game.Wait(10);
            Clear(1, 1);
            Game.Tap("CompleteDialog/nextButton");
            Game.Wait(2);
            var clear = GoogleAnalyticsV4.Events.Single(e => e.GetEventAction() == "clear_stage");
            var time = GoogleAnalyticsV4.Events.Single(e => e.GetEventAction() == "clear_time");
            Assert.Equal("Beginner_Level1_stage_01", clear.GetEventLabel());
            Assert.Equal("Beginner_Level1_stage_01", time.GetEventLabel());
            Assert.InRange(time.GetEventValue(), 10, 15);
        }

        [Theory]
        [InlineData(5, "page 3/5")]
        [InlineData(3, "page 2/5")]
        public void StageHundredGoesBackToTheMainPages(int level, string page)
        {
            Play.LaunchAndClose();
            // Stage 100 must be unlocked before it can be entered.
            PreferenceManager.SetUnlockedMaxStageBeginner(level, 100);
            Play.Enter("Beginner", level, 100);
            Clear(level, 100);
            Game.Tap("CompleteDialog/nextButton");
            Game.Wait(2);
            // There is no stage after 100, so Next returns to Main: level 5 lands on page 3 and
            // level 3 on page 2.
            Assert.Contains("scene Main", Play.Screen());
            Assert.Contains(page, Play.Screen());
        }

        [Fact]
        public void CompleteDialogSharesAndGoesHome()
        {
            Play.LaunchAndClose();
            Play.Enter("Beginner", 1, 1);
            Clear(1, 1);
            Game.Tap("CompleteDialog/shareButton");
            // Share leaves a log line naming the cleared mode, level and stage.
            Assert.Contains("log Share sheet: Cleared Beginner Level 1 - 1", Play.Screen());
            Game.Tap("CompleteDialog/homeButton");
            Game.Wait(2);
            Assert.Contains("scene Main", Play.Screen());
            Assert.DoesNotContain("CompleteDialog", Play.Screen());
        }

        [Fact]
        public void StockHintShowsTheNextFivePanelsInOrder()
        {
            Play.LaunchAndClose();
            Play.Enter("Beginner", 1, 1);
            var path = Play.Solution("Beginner", 1, 1);
            // With three panels drawn, the hint first cuts the stroke back to the start panel and
            // then reveals the next five solution panels over several frames. Adding each newly
            // shown hint panel across 30 steps records the order they appear in.
            Game.Draw(path.Take(3).ToArray());
            Game.Tap("hintButton");
            var shown = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 30; i++)
            {
                EngineLoop.Step();
                shown.AddRange(Panels("hint").Except(shown));
            }
            Assert.Equal(path.Skip(1).Take(5), shown);
            Assert.Equal(path.Take(1), Panels("filled"));
            // The single stocked hint is spent, and the count label then shows +.
            Assert.Equal(0, ItemInfoObject.Instance.HintItemCount);
            Assert.Contains("text GameCanvas/hintCountText: +", Play.Screen());
            Assert.Contains("se_button_hint", AudioSource.Played);
            Game.Draw(path);
            Game.Wait(2);
            Assert.Contains("CompleteDialog/nextButton", Play.Screen());
        }

        /// <summary>
        /// Taps the hint button the given number of times, waiting 1.1 seconds after each tap, and
        /// returns how many hints left the stock.
        /// </summary>
        private static int HintsAllowed(int taps)
        {
            int before = ItemInfoObject.Instance.HintItemCount;
            for (int i = 0; i < taps; i++)
            {
                Game.Tap("hintButton");
                Game.Wait(1.1f);
            }
            return before - ItemInfoObject.Instance.HintItemCount;
        }

        [Fact]
        public void HintsAreLimitedToOnePerFivePanelsOfTheStage()
        {
            Play.LaunchAndClose();
            // Stock starts at 1 here, so adding 9 gives 10, more than the stage allows. Five of
            // the six taps are used, the sixth plays the no-hint sound, and by then every panel
            // after the start is hinted.
            ItemInfoObject.Instance.AddHintItem(9);
            Play.Enter("Beginner", 5, 2);
            Assert.Equal(5, HintsAllowed(6));
            Assert.Contains("se_button_no_hint", AudioSource.Played);
            Assert.Equal(Play.Solution("Beginner", 5, 2).Skip(1), Panels("hint"));
        }

        [Fact]
        public void NextStageHasItsOwnHintLimit()
        {
            Play.LaunchAndClose();
            ItemInfoObject.Instance.AddHintItem(9);
            Play.Enter("Beginner", 5, 2);
            Clear(5, 2);
            Game.Tap("CompleteDialog/nextButton");
            Game.Wait(2);
            // Stage 5-3 grants 4 hints under its own limit, counted anew rather than from what 5-2
            // left.
            Assert.Equal(4, HintsAllowed(5));
        }

        [Fact]
        public void NoStockOpensTheShop()
        {
            Play.LaunchAndClose();
            // Spending the only stocked hint empties the stock, so the hint button opens the shop
            // and reveals nothing.
            ItemInfoObject.Instance.ConsumeHintItem();
            Play.Enter("Beginner", 1, 1);
            Game.Tap("hintButton");
            Game.Wait(1);
            Assert.Contains("ShopDialog", Play.Screen());
            Assert.Empty(Panels("hint"));
            // While the shop is open, drawing the full solution fills nothing past the start
            // panel.
            Game.Draw(Play.Solution("Beginner", 1, 1));
            Assert.Single(Panels("filled"));
            Game.Tap("ShopDialog/cancelButton");
            Game.Wait(1);
            Assert.DoesNotContain("ShopDialog", Play.Screen());
            Clear(1, 1);
            Assert.Contains("CompleteDialog/nextButton", Play.Screen());
        }

        [Theory]
        [InlineData(true, false, 5, null)]
        [InlineData(true, true, 0, "fail_movie_hint_by_skip")]
        [InlineData(false, false, 0, "fail_movie_hint_by_no_stock")]
        public void FreeVideoHint(bool result, bool skip, int hints, string message)
        {
            Play.LaunchAndClose();
            Play.Enter("Beginner", 1, 1);
            Game.Tap("freeHintButton");
            Assert.Contains("showVideoAdButton", Play.Screen());
            // SetNextOutcome sets whether the next video finishes and whether it was skipped. Only
            // a finished, unskipped video reveals five hint panels, the other cases show their
            // message instead, and the stocked hint stays at 1 in every case.
            AdSwitcherInterstitial.SetNextOutcome(result, skip);
            Game.Tap("showVideoAdButton");
            Game.Wait(1);
            Assert.Equal(result, AdSwitcherInterstitial.Shown.Contains("video_hint"));
            Assert.Equal(hints, Panels("hint").Length);
            Assert.Equal(1, ItemInfoObject.Instance.HintItemCount);
            var screen = Play.Screen();
            Assert.DoesNotContain("showVideoAdButton", screen);
            if (message != null)
            {
                Assert.Contains(TextManager.Instance.GetText(message), screen);
            }
        }

        [Theory]
        [InlineData(19, "reviewButton", -1)]
        [InlineData(19, "neverButton", -1)]
        [InlineData(19, "laterButton", 0)]
        [InlineData(18, null, 19)]
        [InlineData(-1, null, -1)]
        public void ReviewDialogOnTheTwentiethClear(int count, string button, int after)
        {
            Play.LaunchAndClose();
            PreferenceManager.ReviewControlCount = count;
            Play.Enter("Beginner", 1, 1);
            Clear(1, 1);
            Assert.Equal(button != null, Play.Screen().Contains("ReviewDialog/" + button));
            if (button != null)
            {
                // While the review dialog is open, Next is blocked.
                Assert.Contains("button CompleteDialog/nextButton [x]", Play.Screen());
                Game.Tap("ReviewDialog/" + button);
                Game.Wait(1);
                Assert.DoesNotContain("ReviewDialog", Play.Screen());
                // Only reviewButton logs the Open URL line.
                Assert.Equal(button == "reviewButton", Debug.Logs.Contains("Open URL: market://details?id=com.example.fill"));
            }
            Assert.Equal(after, PreferenceManager.ReviewControlCount);
            Assert.DoesNotContain("[x]", Play.Screen());
        }

        [Fact]
        public void HintStageGivesAHintOnItsFirstClearOnly()
        {
            Play.LaunchAndClose();
            PreferenceManager.SetUnlockedMaxStageBeginner(1, 4);
            Play.Enter("Beginner", 1, 4);
            Clear(1, 4);
            // The first clear of stage 1-4 adds one hint, taking stock from 1 to 2, and blocks
            // Next until HintGetDialog is closed.
            Assert.Contains("text HintGetDialog/countText: +1", Play.Screen());
            Assert.Contains("button CompleteDialog/nextButton [x]", Play.Screen());
            Assert.Equal(2, ItemInfoObject.Instance.HintItemCount);
            Game.Tap("HintGetDialog/okButton");
            Game.Wait(1);
            Assert.DoesNotContain("HintGetDialog", Play.Screen());
            Assert.DoesNotContain("[x]", Play.Screen());
            Game.Tap("CompleteDialog/homeButton");
            Game.Wait(1);
            Play.Enter("Beginner", 1, 4);
            // Clearing the same stage again grants no hint.
            Clear(1, 4);
            Assert.DoesNotContain("HintGetDialog", Play.Screen());
            Assert.Equal(2, ItemInfoObject.Instance.HintItemCount);
        }

        [Fact]
        public void CompleteDialogWaitsForEveryResultDialog()
        {
            Play.LaunchAndClose();
            PreferenceManager.ReviewControlCount = 19;
            PreferenceManager.SetUnlockedMaxStageBeginner(1, 4);
            Play.Enter("Beginner", 1, 4);
            Clear(1, 4);
            // Both the review dialog and the hint-reward dialog open on this clear. Next stays
            // blocked until the last of them closes, and then it moves to 1-5.
            Game.Tap("ReviewDialog/laterButton");
            Game.Wait(1);
            Assert.Contains("button CompleteDialog/nextButton [x]", Play.Screen());
            Game.Tap("HintGetDialog/okButton");
            Game.Wait(1);
            Assert.DoesNotContain("[x]", Play.Screen());
            Game.Tap("CompleteDialog/nextButton");
            Game.Wait(2);
            Assert.Contains("text GameCanvas/stageText: Level 1 - 5", Play.Screen());
        }

        [Theory]
        [InlineData(false, "CompleteDialog", 1)]
        [InlineData(true, "CompleteNoAdsDialog", 0)]
        public void InterstitialBetweenStagesFromTheThirdClear(bool removeAds, string dialog, int ads)
        {
            Play.LaunchAndClose();
            if (removeAds)
            {
                ItemInfoObject.Instance.AddRemoveAdsItem();
            }
            Play.Enter("Beginner", 1, 1);
            // No interstitial shows at a clear itself. Only the third Next shows
            // interstitial_next, and with remove-ads the no-ads complete dialog appears instead
            // and no interstitial shows.
            for (int stage = 1; stage <= 3; stage++)
            {
                Clear(1, stage);
                Assert.Empty(AdSwitcherInterstitial.Shown);
                Game.Tap(dialog + "/nextButton");
                Game.Wait(2);
            }
            Assert.Equal(ads, AdSwitcherInterstitial.Shown.Count(n => n == "interstitial_next"));
            Assert.Contains("text GameCanvas/stageText: Level 1 - 4", Play.Screen());
            // EnableInterstitial stays true either way, so remove-ads holds back the ads without
            // clearing that flag.
            Assert.True(AdSwitcher.EnableInterstitial);
        }
    }
}
