/*
 * Drives the game through its host as a player would and checks the shop, purchases, hints, the
 * daily and update bonuses, A/B tests and ads. It does this by reading the screen text and the
 * calls recorded by the purchase, analytics, alert, audio and ad classes. Most tests begin with
 * Play.Launch or LaunchAndClose, which wipe saved prefs and those recorded lists, so each assert
 * sees only that test's calls. Private helpers write saved state directly (A/B tests, launch days,
 * private fields via reflection). A following Play.Launch(keepPrefs: true) then reloads that
 * state, because Launch nulls the cached instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using fill;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UniRx;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tests share static singletons and recorded lists, which is why the assembly attribute in
    /// Support turns off parallel test runs.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// This title and message pair is the alert every refused or failed purchase here is
        /// expected to raise, compared as a tuple against NativeUtilsPlugin.Alerts.
        /// </summary>
        private const string Failed = "Purchase failed";
        private const string FailedMessage = "The purchase could not be completed. Please try again later.";

        /// <summary>The A/B tests as saved, then restored (none leaves an empty list behind).</summary>
        private static void SetABTests(params ABTest.ABTestElement[] elements)
        {
            // Restore reloads ABTest from the memento saved just before, so ABTest ends up holding
            // exactly these elements; calling with no arguments leaves it with no tests at all.
            PlayerPrefsSerializer.SetData(ABTest.Memento.SaveKey, new ABTest.Memento { AbTestElementList = elements.ToList() });
            ABTest.Restore();
        }

        private static ABTest.ABTestElement Element(ABTest.ABTestState state, string user, string name = null)
        {
            // The default is fixed at "A" so asserts can tell which value a test reports: with
            // Active state the user value is returned (B at 301), while Error and NotActive give
            // "A".
            return new ABTest.ABTestElement
            {
                TestName = name ?? ABTestInitializer.ABTestMovieHint, UserPeoperty = user, DefaultPeoperty = "A", TestState = state,
            };
        }

        /// <summary>The saved launch days, n days ago each, in place of those kept.</summary>
        private static void SetBootDays(params int[] daysAgo)
        {
            var info = ApplicationInfoObject.Instance;
            // The list is fetched by reflection and changed in place, so the instance itself sees
            // the new records and Save persists them for the next keepPrefs launch. For example,
            // SetBootDays(6, 5, 4, 3, 2, 1) leaves launches on the six previous days, making the
            // following launch the seventh.
            var records = Private<List<BootRecord>>(info, "bootRecords");
            records.Clear();
            records.AddRange(daysAgo.Select(d => new BootRecord(DateTime.Now.AddDays(-d))));
            info.Save();
        }

        private static T Private<T>(object target, string field)
        {
            // GetField returns null for an unknown name, so a misspelled field fails here with a
            // NullReferenceException; a wrong T fails at the cast.
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>A new player uses the daily hint on the first stage, then taps hint again.</summary>
        private static void OpenShop()
        {
            Play.Enter("Beginner", 1, 1);
            Game.Tap("hintButton");
            // The two-second wait lets the first hint finish; with the free hint spent, the second
            // tap brings up ShopDialog, which the tests then read with a hint count of 0.
            Game.Wait(2);
            Game.Tap("hintButton");
            Game.Wait(1);
        }

        private static EventHitBuilder Hit(string label)
        {
            // Last throws when no event carries the label, so a missing event fails the test here;
            // otherwise the most recent match is returned.
            return GoogleAnalyticsV4.Events.Last(e => e.GetEventLabel() == label);
        }

        [Fact]
        public void ShopListsTheItemsAndAnUnpaidPurchaseAlerts()
        {
            Play.LaunchAndClose();
            OpenShop();
            var screen = Play.Screen();
            foreach (var line in new[]
            {
                "hintItemButtonList1/hintNumberText: ×5", "hintItemButtonList2/hintNumberText: ×20",
                "hintItemButtonList3/hintNumberText: ×50", "hintItemButtonList3/priceText: --",
                "removeAdsItemButton/title: Remove Ads", "removeAdsItemButton/priceText: --",
                "movieHintItemButton/hintNumberText: Video: 1 hint", "ShopDialog/hintText: 0",
            })
            {
                Assert.Contains("text " + line, screen);
            }
            // Clearing the audio log ties the se_select check below to this tap alone.
            AudioSource.Played.Clear();
            Game.Tap("hintItemButtonList1/button");
            Game.Wait(1);
            // Without ApproveNextPurchase the request is recorded but fails, so the alert appears
            // and the hint count stays at 0.
            Assert.Equal(new[] { "fill.hint_5" }, UnityPurchasing.Purchases);
            Assert.Equal(new[] { (Failed, FailedMessage) }, NativeUtilsPlugin.Alerts);
            Assert.Contains("se_select", AudioSource.Played);
            // Both calls fetch the same latest "tap" event.
            Assert.Equal(("shop", "fill.hint_5"), (Hit("tap").GetEventCategory(), Hit("tap").GetEventAction()));
            Assert.Equal(0, ItemInfoObject.Instance.HintItemCount);
            Assert.Contains("text ShopDialog/hintText: 0", Play.Screen());
        }

        [Theory]
        [InlineData("hintItemButtonList2/button", "fill.hint_20")]
        [InlineData("removeAdsItemButton/button", "fill.remove_ads")]
        [InlineData("ExpertLock/pusrchaseButton", "fill.unlock_expert")]
        public void ApprovedPurchaseIsRefusedAtTheReceiptCheck(string button, string id)
        {
            Play.LaunchAndClose();
            // The Expert lock button sits on the main pages, so the shop is opened only for the
            // shop's own buttons.
            if (!button.StartsWith("Expert"))
            {
                OpenShop();
            }
            // Captured first so the assert below can show the refused purchase added no hints.
            var hints = ItemInfoObject.Instance.HintItemCount;
            // The store approves this purchase, so the refusal must come from the receipt check:
            // nothing is confirmed, an IAPSecurityException is reported, and the same failure
            // alert is shown.
            UnityPurchasing.ApproveNextPurchase();
            Game.Tap(button);
            Game.Wait(1);
            Assert.Equal(new[] { id }, UnityPurchasing.Purchases);
            Assert.Empty(UnityPurchasing.Confirmed);
            Assert.Contains(Debug.Logs, l => l == "Store page: buy " + id + " (paid)");
            Assert.Contains(GoogleAnalyticsV4.Exceptions, e => e.GetExceptionDescription().StartsWith("IAPManager:IAPSecurityException"));
            Assert.Equal(new[] { (Failed, FailedMessage) }, NativeUtilsPlugin.Alerts);
            Assert.DoesNotContain(GoogleAnalyticsV4.Events, e => e.GetEventLabel() == "success" || e.GetEventLabel() == "failure");
            var items = ItemInfoObject.Instance;
            // All three entitlements are compared at once; none may change, whichever button was
            // tapped.
            Assert.Equal((hints, false, false), (items.HintItemCount, items.HasRemoveAdsItem, items.HasAreaUnlockItem(StageMode.Expert)));
            Assert.Contains("button " + button, Play.Screen());
        }

        [Fact]
        public void UnknownProductIsRefusedByTheStore()
        {
            Play.LaunchAndClose();
            // Called directly with an id no button offers; the request still reaches the store and
            // fails with the usual alert.
            IAPManager.Instance.Purchase("fill.unknown");
            Game.Wait(1);
            Assert.Equal(new[] { "fill.unknown" }, UnityPurchasing.Purchases);
            Assert.Equal(new[] { (Failed, FailedMessage) }, NativeUtilsPlugin.Alerts);
        }

        [Fact]
        public void WithoutNetworkTheStoreWaitsUntilItIsBack()
        {
            Play.Launch();
            Application.internetReachability = NetworkReachability.NotReachable;
            // Play.Launch ran with the network up, so the game is launched again while
            // unreachable, leaving the store uninitialized.
            Game.Launch();
            Assert.False(IAPManager.Instance.IsInitialized);
            Assert.DoesNotContain("priceButtonLabelText", Play.Screen());
            // An offline tap neither initializes the store nor sends a purchase, and it raises no
            // alert.
            Game.Tap("ExpertLock/pusrchaseButton");
            Game.Wait(1);
            Assert.False(IAPManager.Instance.IsInitialized);
            Assert.Empty(UnityPurchasing.Purchases);
            Assert.Empty(NativeUtilsPlugin.Alerts);

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // With the network back, the first tap only initializes the store; the purchase
            // request goes out on the next tap.
            Game.Tap("ExpertLock/pusrchaseButton");
            Game.Wait(1);
            Assert.True(IAPManager.Instance.IsInitialized);
            Assert.Empty(UnityPurchasing.Purchases);
            Game.Tap("ExpertLock/pusrchaseButton");
            Game.Wait(1);
            Assert.Equal(new[] { "fill.unlock_expert" }, UnityPurchasing.Purchases);
            Assert.Equal(new[] { (Failed, FailedMessage) }, NativeUtilsPlugin.Alerts);
        }

        [Fact]
        public void HintAndRemoveAdsItemsReachTheGameAndTheShop()
        {
            Play.LaunchAndClose();
            OpenShop();
            var items = ItemInfoObject.Instance;
            // Hints go from 0 to 5 while the shop is open, and the game counter, shop counter and
            // info dialog must all update.
            items.AddHintItem(5);
            Game.Wait(1);
            var screen = Play.Screen();
            Assert.Contains("text GameCanvas/hintCountText: 5", screen);
            Assert.Contains("text ShopDialog/hintText: 5", screen);
            Assert.Contains("text InfoDialog/titleText: Hints added", screen);
            Assert.Contains("Hints: 0 → 5", screen);

            items.AddRemoveAdsItem();
            Game.Wait(1);
            screen = Play.Screen();
            // Once ads are removed, the shop drops its Remove Ads button.
            Assert.DoesNotContain("removeAdsItemButton", screen);
            Assert.Contains("Ads removed.", screen);
        }

        [Theory]
        [InlineData(true, false, "Hints: 0 → 1", 1)]
        [InlineData(true, true, "Watch the video to the end to get a hint.", 0)]
        [InlineData(false, false, "No video is available now. Please try again later.", 0)]
        public void MovieHintCellGivesAHintForAWatchedVideo(bool result, bool skip, string message, int hints)
        {
            Play.LaunchAndClose();
            OpenShop();
            // Cases: a watched video gives one hint (0 → 1); a skipped one is shown but gives
            // none; with no video, nothing is shown and a message explains why.
            AdSwitcherInterstitial.SetNextOutcome(result, skip);
            Game.Tap("movieHintItemButton/button");
            Game.Wait(1);
            var screen = Play.Screen();
            Assert.Contains(message, screen);
            Assert.Equal(result ? new[] { "video_hint" } : new string[0], AdSwitcherInterstitial.Shown);
            Assert.Equal(hints, ItemInfoObject.Instance.HintItemCount);
            Assert.Contains("text ShopDialog/hintText: " + hints, screen);
        }

        [Fact]
        public void DailyBonusGivesAHintOnceADayForSevenDays()
        {
            Play.Launch();
            Assert.Contains("text DailyBonusDialog/dayText: 1 / 7", Play.Screen());
            // The first day's hint is already counted while the dialog is still up.
            Assert.Equal(1, ItemInfoObject.Instance.HintItemCount);
            Game.Tap("okButton");
            // A dialog opened while the backdrop fades out keeps it.
            DialogManager.Instance.ShowReviewDialog();
            Game.Wait(1);
            // The OK tap is logged under the dialog's category.
            Assert.Equal("daily_bonus_dialog", GoogleAnalyticsV4.Events.Last().GetEventCategory());
            Assert.DoesNotContain("DailyBonusDialog", Play.Screen());
            // The level button is reported as covered, so the backdrop is still there.
            Assert.Contains("button Beginner/Level1 [covered]", Play.Screen());

            Play.Launch(keepPrefs: true);
            // A second launch on the same day gives no bonus.
            Assert.DoesNotContain("DailyBonusDialog", Play.Screen());
            SetBootDays(6, 5, 4, 3, 2, 1);
            Play.Launch(keepPrefs: true);
            Assert.Contains("text DailyBonusDialog/dayText: 7 / 7", Play.Screen());
            // Day 7 adds one hint to the first day's one, making 2.
            Assert.Equal(2, ItemInfoObject.Instance.HintItemCount);
            SetBootDays(7, 6, 5, 4, 3, 2, 1);
            Play.Launch(keepPrefs: true);
            // With seven earlier launch days, no dialog appears and the count stays at 2.
            Assert.DoesNotContain("DailyBonusDialog", Play.Screen());
            Assert.Equal(2, ItemInfoObject.Instance.HintItemCount);
        }

        [Fact]
        public void UpdateBonusComesOnceAfterAnUpdateButNotOnAFreshInstall()
        {
            Play.LaunchAndClose();
            Assert.DoesNotContain("UpdateInfoDialog", Play.Screen());
            // A fresh install records the current version in its history and shows no update
            // dialog.
            Assert.True(ApplicationInfoObject.Instance.HasUpdateHistory(fill.Version.BundleVersion));
            // A cleared stage plus a history holding only "2.2.0" set up the state in which the
            // next launch shows the update dialog.
            PreferenceManager.SetStageCompleteCountBeginner(1, 1);
            var history = Private<List<string>>(ApplicationInfoObject.Instance, "updateHistory");
            history.Clear();
            history.Add("2.2.0");
            ApplicationInfoObject.Instance.Save();

            Play.Launch(keepPrefs: true);
            var screen = Play.Screen();
            Assert.Contains("text UpdateInfoDialog/countText: +5", screen);
            Assert.Contains("text UpdateInfoDialog/titleText: Thanks for updating!", screen);
            // 6 is the first launch's daily hint plus the update's 5; the same-day relaunch adds
            // no daily bonus.
            Assert.Equal(6, ItemInfoObject.Instance.HintItemCount);
            Game.Tap("UpdateInfoDialog/okButton");
            Game.Wait(1);
            Assert.DoesNotContain("UpdateInfoDialog", Play.Screen());

            Play.Launch(keepPrefs: true);
            // The update bonus is not given again on the next launch.
            Assert.DoesNotContain("UpdateInfoDialog", Play.Screen());
            Assert.Equal(6, ItemInfoObject.Instance.HintItemCount);
        }

        [Fact]
        public void LaunchEventCarriesInstallVersionAttributionAndHintButtonGroup()
        {
            Play.Launch();
            Assert.False(ABTest.HasTest(ABTestInitializer.ABTestMovieHint));
            // On a fresh launch only dimension 3, the install version, is sent.
            Assert.Equal(new Dictionary<int, string> { { 3, "2.2.1" } }, Hit("Game Launch").GetCustomDimensions());
            // Launch nulls the cached instances, so these saved values are read back on the next
            // launch.
            Belravio.CryptPlayerPrefs.SetString("ApplicationInfoObject", "{\"installVersion\":\"2.0.0\"}");
            Belravio.CryptPlayerPrefs.SetString("MetricsInfoObject", "{\"appsFlyerStatus\":\"Organic\",\"conversionValue\":\"{\\\"af_status\\\":\\\"Organic\\\"}\"}");
            SetABTests(Element(ABTest.ABTestState.Active, "B"));
            // "Other" is never saved, and the relaunch clears ABTest's list, so it is gone
            // afterwards.
            ABTest.RegisterTest("Other", new[] { "A" });
            Play.Launch(keepPrefs: true);
            Assert.False(ABTest.HasTest("Other"));
            // Dimension 1 carries the saved conversion value, dimension 2 the version and the
            // user's group "b" of the active test, and dimension 3 the saved install version.
            Assert.Equal(new Dictionary<int, string>
            {
                { 1, "{\"af_status\":\"Organic\"}" }, { 2, "appversion_2.2.1_pattern_b" }, { 3, "2.0.0" },
            }, Hit("Game Launch").GetCustomDimensions());
        }

        [Theory]
        [InlineData(ABTest.ABTestState.Active, "A", "appversion_2.2.1_pattern_a")]
        [InlineData(ABTest.ABTestState.Active, "C", null)]
        [InlineData(ABTest.ABTestState.NotActive, "B", null)]
        public void HintButtonGroupIsReportedOnlyWhileItsTestRuns(ABTest.ABTestState state, string user, string group)
        {
            SetABTests(Element(state, user));
            GAWrapper.LogShopEvent("fill.hint_5", GAWrapper.ShopLabel.tap);
            string reported;
            // TryGetValue leaves reported null when dimension 2 is absent, so the null cases
            // assert that nothing was sent.
            GoogleAnalyticsV4.Events.Last().GetCustomDimensions().TryGetValue(2, out reported);
            Assert.Equal(group, reported);
        }

        [Fact]
        public void ABTestKeepsTheFirstRegistrationAndAnnouncesRealChanges()
        {
            var name = ABTestInitializer.ABTestMovieHint;
            SetABTests();
            Assert.Null(ABTest.GetErrorTestToNotify());
            Assert.Equal((ABTest.ABTestState.None, null), (ABTest.GetTestState("T"), ABTest.GetStringProperty("T")));
            ABTest.RegisterTest("T", new[] { "A", "B" });
            // The second registration is ignored: the user value stays one of A or B, and the
            // state starts NotActive with the default "A".
            ABTest.RegisterTest("T", new[] { "C" });
            Assert.Contains(ABTest.GetUserStringProperty("T"), new[] { "A", "B" });
            Assert.Equal((ABTest.ABTestState.NotActive, "A"), (ABTest.GetTestState("T"), ABTest.GetStringProperty("T")));
            var changes = 0;
            // Disposing at the end of the using block stops counting before the assert.
            using (ABTest.OnUpdateStateAsObservable().Subscribe(_ => changes++))
            {
                ABTest.SetTestState("T", ABTest.ABTestState.Active);
                ABTest.SetTestState("T", ABTest.ABTestState.Active);
                ABTest.SetTestState("U", ABTest.ABTestState.Active);
            }
            // Only the first change fires; repeating the same state or naming an unknown test
            // fires nothing, and "U" is not created.
            Assert.Equal((1, false), (changes, ABTest.HasTest("U")));

            SetABTests(Element(ABTest.ABTestState.Error, "B"), Element(ABTest.ABTestState.NotActive, "B", "T"));
            // Only the test in Error state is listed for notice.
            Assert.Equal(new[] { name }, ABTest.GetErrorTestToNotify());
            Assert.Equal("A", ABTest.GetStringProperty(name));
            ABTest.SetNotified(name);
            // After SetNotified the list is empty rather than null.
            Assert.Empty(ABTest.GetErrorTestToNotify());
            ABTest.SetTestState(name, ABTest.ABTestState.Active);
            Assert.Equal("B", ABTest.GetStringProperty(name));
            ABTest.Save();
            // Save came before this change, so Restore brings back Active.
            ABTest.SetTestState(name, ABTest.ABTestState.Error);
            ABTest.Restore();
            Assert.Equal((ABTest.ABTestState.Active, true), (ABTest.GetTestState(name), ABTest.HasTest(name)));
            ABTest.SetTestState(name, ABTest.ABTestState.Error);
            // Setting Error again after the restore does not put the test back on the notify list.
            Assert.Empty(ABTest.GetErrorTestToNotify());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RemoveAdsStopsInterstitialsRectangleAndBanner(bool removeAds)
        {
            Play.LaunchAndClose();
            // An English launch loads the no_jp config, while a Japanese one loads the default
            // config.
            Assert.EndsWith("/android/no_jp/adswitcher.json", AdSwitcherConfigLoader.Instance.Url);
            if (removeAds)
            {
                ItemInfoObject.Instance.AddRemoveAdsItem();
                // Save is needed because the relaunch drops the cached instance and reads saved
                // prefs.
                ItemInfoObject.Instance.Save();
            }
            Play.Launch(keepPrefs: true, language: "Japanese");
            Assert.EndsWith("/android/default/adswitcher.json", AdSwitcherConfigLoader.Instance.Url);
            Play.Enter("Beginner", 1, 1);
            // Drawing the solution path clears the stage, which brings up the clear screen with
            // its rectangle ad.
            Game.Draw(Play.Solution("Beginner", 1, 1));
            Game.Wait(3);
            Assert.Equal(!removeAds, AdSwitcherBannerView.Views.First(v => v.Name == "rectangle_clear").Visible);
            Game.Tap("homeButton");
            Game.Wait(2);
            Assert.Equal(!removeAds, AdSwitcherBannerView.Views.First(v => v.Name == "banner").Visible);
            Assert.Equal(removeAds ? 0 : 1, AdSwitcherInterstitial.Shown.Count(n => n == "interstitial_backtop"));
            Game.Pause();
            Game.Resume();
            // This count must be taken before the relaunch, because Launch clears the Shown list;
            // without removed ads, resume and stage entry should show one each, totalling 2.
            var shown = AdSwitcherInterstitial.Shown.Count(n => n == "interstitial_top");
            Play.Launch(keepPrefs: true, language: "Japanese");
            Play.Enter("Beginner", 1, 1);
            shown += AdSwitcherInterstitial.Shown.Count(n => n == "interstitial_top");
            Assert.Equal(removeAds ? 0 : 2, shown);
        }

        [Fact]
        public void ResumeInterstitialWaitsForTheFirstLevelAndIsOffWhileTheShopIsOpen()
        {
            // Launch turns the resume interstitial off, so resuming before a level is entered
            // shows nothing.
            Play.LaunchAndClose();
            Game.Pause();
            Game.Resume();
            Game.Wait(1);
            Assert.Empty(AdSwitcherInterstitial.Shown);
            OpenShop();
            // A level has now been entered, but the open shop still keeps the interstitial off.
            Game.Pause();
            Game.Resume();
            Game.Wait(1);
            Assert.Empty(AdSwitcherInterstitial.Shown);
            Game.Tap("ShopDialog/cancelButton");
            Game.Wait(1);
            // With the shop closed, resuming shows exactly one interstitial_top.
            Game.Pause();
            Game.Resume();
            Game.Wait(1);
            Assert.Equal(new[] { "interstitial_top" }, AdSwitcherInterstitial.Shown);
        }
    }
}
