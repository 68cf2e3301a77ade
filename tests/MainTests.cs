/*
 * Drives the whole game through the Host harness. Play launches the app, enters stages and renders
 * the current screen as text lines, and Game taps, swipes, draws panel paths and moves time
 * forward with Wait. Assertions read that text along with the recorded ads, sounds, purchases and
 * analytics events. Most tests call Play.LaunchAndClose, seed progress through PreferenceManager
 * or ItemInfoObject, and then call Play.Launch(keepPrefs: true) so the relaunched Main scene reads
 * the seeded values. A button line with nothing after its name is usable, while a [covered] suffix
 * marks a button hidden by a lock overlay.
 */
using System;
using System.IO;
using System.Linq;
using fill;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class MainTests
    {
        /// <summary>
        /// The modes that start locked, in the order they open.
        /// </summary>
        private static readonly string[] LockedModes = { "Expert", "Professional", "Master" };

        /// <summary>Plays a stage through and goes home from the complete dialog.</summary>
        private static void Clear(string mode, int level, int stage)
        {
            Play.Enter(mode, level, stage);
            Game.Draw(Play.Solution(mode, level, stage));
            // The wait lets the complete dialog appear before its homeButton is tapped, and the
            // last wait lets the return to Main finish.
            Game.Wait(3);
            Game.Tap("homeButton");
            Game.Wait(2);
        }

        private static bool Locked(string mode)
        {
            // A mode counts as locked while its lock overlay's title text is listed on screen.
            return Play.Screen().Contains(mode + "Lock/titleText");
        }

        [Fact]
        public void LaunchWakesTheBootObjectsAndShowsEachModesCounts()
        {
            Play.LaunchAndClose();
            // Counts written after the first launch show up only after the relaunch that keeps
            // prefs.
            PreferenceManager.SetStageCompleteCountBeginner(3, 42);
            PreferenceManager.SetStageCompleteCountMaster(5, 7);
            Play.Launch(keepPrefs: true);
            var screen = Play.Screen();
            Assert.Contains("scene Main", screen);
            // Level counts are out of 100 and the mode total is out of 500, five levels of 100.
            // Master's level 5 count of 7 is also its whole total, and a mode with nothing set
            // reads 0.
            Assert.Contains("Beginner/Level3Count: 42 / 100", screen);
            Assert.Contains("Beginner/objTextCompletCount: 42 / 500", screen);
            Assert.Contains("Master/Level5Count: 7 / 100", screen);
            Assert.Contains("Master/objTextCompletCount: 7 / 500", screen);
            Assert.Contains("Expert/objTextCompletCount: 0 / 500", screen);
            foreach (var type in new[] { typeof(GameManager), typeof(SoundManager), typeof(DialogManager), typeof(TrackingInitializer) })
            {
                Assert.True(UnityEngine.Object.FindObjectOfType(type) != null, type.Name);
            }
            Assert.True(TextManager.Instance != null && IAPInitializer.Instance != null);
            Assert.True(IAPManager.Instance.IsInitialized);
            Assert.Single(GoogleAnalyticsV4.Events, e => e.GetEventLabel() == "Game Launch");
        }

        [Fact]
        public void PagesTurnALevelIsChosenAndBackReturnsToItsModesPage()
        {
            Play.LaunchAndClose();
            // Main has five pages and opens on the first. Left swipes move forward and right
            // swipes move back, so the trace goes 2, 3, 2.
            Assert.Contains("page 1/5", Play.Screen());
            foreach (var (direction, page) in new[] { ("left", 2), ("left", 3), ("right", 2) })
            {
                Game.Swipe(direction);
                Game.Wait(1);
                Assert.Contains("page " + page + "/5", Play.Screen());
            }
            Game.Tap("Beginner/Level3");
            Game.Wait(1);
            var screen = Play.Screen();
            Assert.Contains("scene StageSelect", screen);
            Assert.Contains("StageSelect/objTextMode: Beginner", screen);
            Assert.Contains("StageSelect/objTextLevel: Level 3", screen);
            Assert.Empty(AdSwitcherInterstitial.Shown);
            Game.Tap("backButton");
            Game.Wait(1);
            Assert.Contains("scene Main", Play.Screen());
            // Back returns to page 2, the page the Beginner level was chosen from, not to page 1.
            Assert.Contains("page 2/5", Play.Screen());

            // From the second boot on, choosing a level shows the boot-time interstitial.
            Play.Launch(keepPrefs: true);
            Game.Tap("Beginner/Level1");
            Game.Wait(1);
            Assert.Equal(new[] { "interstitial_top" }, AdSwitcherInterstitial.Shown);
            Assert.True(AdManager.EnableInterstitialTopByResume);
            Assert.Contains("scene StageSelect", Play.Screen());
        }

        [Fact]
        public void StageGridShowsLockedOpenClearedAndHintCells()
        {
            Play.LaunchAndClose();
            // Stages 1 and 6 are cleared (indices 0 and 5), the count agrees at 2, and stages up
            // to 15 are unlocked.
            var states = new bool[100];
            states[0] = states[5] = true;
            PreferenceManager.SetStageCompleteStateBeginner(2, states);
            PreferenceManager.SetStageCompleteCountBeginner(2, 2);
            PreferenceManager.SetUnlockedMaxStageBeginner(2, 15);
            Play.Launch(keepPrefs: true);
            Game.Tap("Beginner/Level2");
            Game.Wait(1);
            var screen = Play.Screen();
            Assert.Contains("StageSelect/objTextCompleteCount: 2 / 100", screen);
            // Cell lines list stage numbers by state, with ranges: cleared 1 and 6, open up to the
            // unlocked max of 15, and locked from 16 on.
            Assert.Contains("cells clear: 1, 6", screen);
            Assert.Contains("cells open: 2-5, 7-15", screen);
            Assert.Contains("cells locked: 16-100", screen);
            // Level 2's hint stages: 6 is cleared (no mark), 15 open, the rest locked.
            Assert.Contains("cells hint: 15, 29, 42, 57, 70, 88, 99", screen);

            // Played is emptied first so the check after tapping locked stage 16 sees only that
            // tap, which gives no sound and no scene change.
            AudioSource.Played.Clear();
            Game.Tap("16");
            Game.Wait(1);
            Assert.Contains("scene StageSelect", Play.Screen());
            Assert.Empty(AudioSource.Played);
            Game.Tap("6");
            Game.Wait(2);
            Assert.Contains("GameCanvas/stageText: Level 2 - 6", Play.Screen());
        }

        [Fact]
        public void LockedModesShowTheirPriceAndOpenWithTheirUnlockItem()
        {
            Play.LaunchAndClose();
            // before names the mode whose 250 clears unlock the current one, and it moves on as
            // each mode opens.
            string before = "Beginner";
            foreach (var mode in LockedModes)
            {
                var screen = Play.Screen();
                Assert.True(Locked(mode), mode);
                Assert.Contains("button " + mode + "/Level1 [covered]", screen);
                Assert.Contains(mode + "Lock/messageText: Clear 250 stages in " + before + " to unlock " + mode + ".", screen);
                Assert.Contains(mode + "Lock/purchaseButtonLabelText: Play now", screen);
                Assert.Contains(mode + "Lock/priceButtonLabelText: --", screen);
                // The purchase button requests the product id fill.unlock_ followed by the
                // lowercased mode name.
                Game.Tap(mode + "Lock/pusrchaseButton");
                Assert.Equal("fill.unlock_" + mode.ToLowerInvariant(), UnityPurchasing.Purchases.Last());
                Game.Wait(1);

                // Adding the mode's unlock item opens the mode at once: the info dialog names it,
                // the lock overlay goes away and Level1 loses its [covered] mark.
                ItemInfoObject.Instance.AddAreaUnlockItem((StageMode)Enum.Parse(typeof(StageMode), mode));
                Game.Wait(1);
                screen = Play.Screen();
                Assert.Contains("InfoDialog/titleText: " + mode + " is unlocked!", screen);
                Assert.False(Locked(mode), mode);
                // A newline is appended to both sides so the match must end right after the button
                // name, and a trailing [covered] would fail it.
                Assert.Contains("button " + mode + "/Level1" + Environment.NewLine, screen + Environment.NewLine);
                Game.Tap("okButton");
                Game.Wait(1);
                before = mode;
            }
            ItemInfoObject.Instance.Save();
            Play.Launch(keepPrefs: true);
            Assert.DoesNotContain(LockedModes, mode => Locked(mode));
        }

        [Theory]
        [InlineData(StageMode.Beginner, "Expert")]
        [InlineData(StageMode.Expert, "Professional")]
        [InlineData(StageMode.Professional, "Master")]
        public void ModeOpensOnTheClearThatMakes250ClearsOfTheModeBefore(StageMode played, string next)
        {
            Play.LaunchAndClose();
            // Modes other than Beginner need their unlock item before they can be played, and Save
            // writes it before the relaunch reads prefs.
            if (played != StageMode.Beginner)
            {
                ItemInfoObject.Instance.AddAreaUnlockItem(played);
                ItemInfoObject.Instance.Save();
            }
            // Reflection picks the count setter by mode name, such as SetStageCompleteCountExpert
            // for Expert.
            var setCount = typeof(PreferenceManager).GetMethod("SetStageCompleteCount" + played);
            // Trace: 100 + 100 + 48 gives 248 seeded clears, so clearing 1-1 reaches 249 and
            // clearing 1-2 reaches 250, the count that opens the next mode.
            foreach (var (level, count) in new[] { (2, 100), (3, 100), (4, 48) })
            {
                setCount.Invoke(null, new object[] { level, count });
            }
            Play.Launch(keepPrefs: true);
            Clear(played.GetName(), 1, 1);
            Assert.Contains(played.GetName() + "/objTextCompletCount: 249 / 500", Play.Screen());
            Assert.True(Locked(next));
            Clear(played.GetName(), 1, 2);
            Assert.Contains(played.GetName() + "/objTextCompletCount: 250 / 500", Play.Screen());
            Assert.False(Locked(next));
            Assert.Contains("button " + next + "/Level1" + Environment.NewLine, Play.Screen());
        }

        [Theory]
        [InlineData("English", "Locked", "Clear 250 stages in Beginner to unlock Expert.", "Play now")]
        [InlineData("Japanese", "ロック中", "Beginnerを250ステージクリアするとExpertが解放されます。", "今すぐ挑戦")]
        [InlineData("ChineseTraditional", "尚未解鎖", "通過Beginner 250關即可解鎖Expert。", "立即挑戰")]
        [InlineData("ChineseSimplified", "Locked", "Clear 250 stages in Beginner to unlock Expert.", "Play now")]
        public void TextsFollowTheDeviceLanguage(string language, string title, string message, string button)
        {
            // ChineseSimplified shows the same texts as English.
            Play.Launch(language: language);
            var screen = Play.Screen();
            Assert.Contains("ExpertLock/titleText: " + title, screen);
            Assert.Contains("ExpertLock/messageText: " + message, screen);
            Assert.Contains("ExpertLock/purchaseButtonLabelText: " + button, screen);
        }

        [Fact]
        public void SoundsPlayUnlessTheSoundPreferenceIsOff()
        {
            var panels = Play.Solution("Beginner", 1, 1);
            Play.LaunchAndClose();
            // The first pass records the sounds, then turns sound off and relaunches with prefs
            // kept. The second pass repeats the same play and must be silent.
            foreach (var enabled in new[] { true, false })
            {
                AudioSource.Played.Clear();
                Game.Swipe("left");
                Game.Wait(1);
                Play.Enter("Beginner", 1, 1);
                Game.Draw(panels);
                Game.Wait(3);
                if (enabled)
                {
                    var played = AudioSource.Played;
                    // Expected order: the page slide, two select sounds, the game BGM, one fill
                    // sound for each panel after the starting one, and then the clear sound.
                    Assert.Equal(new[] { "se_slide", "se_select", "se_select" }, played.Take(3));
                    Assert.StartsWith("bgm_game_", played[3]);
                    Assert.Equal(Enumerable.Repeat("se_color_fill", panels.Length - 1).Append("se_clear"), played.Skip(4));
                    PreferenceManager.EnableSound = false;
                    Play.Launch(keepPrefs: true);
                }
                else
                {
                    // The complete dialog still appears with sound off, so the silence does not
                    // come from a skipped clear.
                    Assert.Contains("CompleteDialog/nextButton", Play.Screen());
                    Assert.Empty(AudioSource.Played);
                }
            }
        }

        [Fact]
        public void ProgressIsKeptEncryptedAcrossARestart()
        {
            // A real file lets the test read what Game.Quit saved and then boot from that file
            // alone.
            var file = Path.Combine(Path.GetTempPath(), "fill-main-" + Guid.NewGuid() + ".json");
            try
            {
                PlayerPrefs.FilePath = file;
                Play.Launch(keepPrefs: true);
                Game.Tap("okButton");
                Game.Wait(1);
                Clear("Beginner", 1, 1);
                Game.Quit();
                var saved = File.ReadAllText(file);
                // None of these plain words, nor the number, may appear in the saved file, so
                // names and values are written encrypted.
                foreach (var plain in new[] { "Key", "Beginner", "ItemInfoObject", "1000000000" })
                {
                    Assert.DoesNotContain(plain, saved);
                }

                // Wiping memory and pointing back at the same file makes the relaunch rebuild
                // everything from the file.
                PlayerPrefs.DeleteAll();
                PlayerPrefs.FilePath = file;
                Play.Launch(keepPrefs: true);
                var screen = Play.Screen();
                Assert.DoesNotContain("DailyBonusDialog", screen);
                Assert.Contains("Beginner/Level1Count: 1 / 100", screen);
                Assert.Contains("Beginner/objTextCompletCount: 1 / 500", screen);
                Game.Tap("Beginner/Level1");
                Game.Wait(1);
                // The restored clear leaves stage 1 cleared and stages 2 to 4 open, three past it.
                Assert.Contains("cells clear: 1" + Environment.NewLine, Play.Screen());
                Assert.Contains("cells open: 2-4", Play.Screen());
            }
            finally
            {
                PlayerPrefs.FilePath = null;
                File.Delete(file);
            }
        }

        [Fact]
        public void GameMenuPausesAndResumesOrLeavesForStageSelectOrTop()
        {
            var panels = Play.Solution("Beginner", 1, 1);
            Play.LaunchAndClose();
            Play.Enter("Beginner", 1, 1);
            Game.Tap("menuButton");
            Assert.Contains("GameCanvas/resumeButton", Play.Screen());
            // While the menu is open a drawn stroke fills nothing, and after resume the same
            // stroke fills the second panel.
            Game.Draw(panels[0], panels[1]);
            Assert.Contains("panel " + panels[1] + " empty", Play.Screen());
            Game.Tap("resumeButton");
            Assert.DoesNotContain("resumeButton", Play.Screen());
            Game.Draw(panels[0], panels[1]);
            Assert.Contains("panel " + panels[1] + " filled", Play.Screen());

            Game.Tap("menuButton");
            // selectStageButton returns to the Beginner page and logs exit_stage, while topButton
            // returns to page 1.
            Game.Tap("selectStageButton");
            Game.Wait(1);
            Assert.Contains("scene Main", Play.Screen());
            Assert.Contains("page 2/5", Play.Screen());
            Assert.Contains(GoogleAnalyticsV4.Events, e => e.GetEventAction() == "exit_stage");

            Play.Enter("Beginner", 1, 2);
            Game.Tap("menuButton");
            Game.Tap("topButton");
            Game.Wait(1);
            Assert.Contains("scene Main", Play.Screen());
            Assert.Contains("page 1/5", Play.Screen());
        }
    }
}
