/*
 * Checks the static helpers against the simulated engine: list, string and colour extensions,
 * transform setters, the PlayerPrefs wrappers, the JSON serializer and its encrypted form, stage
 * progress on StageMode, the playing-time clock and the native bridges. xUnit builds a new
 * instance for every test, so the constructor runs before each one. It resets the engine loop and
 * wipes PlayerPrefs, so no saved key or queued frame work carries over between tests. A test that
 * must inspect persisted data points PlayerPrefs.FilePath at a temp file and sets it back to null
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using fill;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        [Serializable]
        private class Box
        {
            public int n;
            public string s;
            public List<int> list;
        }

        public HelperTests()
        {
            EngineLoop.Reset();
            PlayerPrefs.FilePath = null;
            PlayerPrefs.DeleteAll();
        }

        [Fact]
        public void ListSwapsJoinsAndPicksFromEveryIndex()
        {
            var list = new List<int> { 1, 2, 3 };
            // Swap returns the list itself, so calls chain, and swapping an index with itself
            // changes nothing. Trace: swapping 0 and 2 turns [1, 2, 3] into [3, 2, 1].
            Assert.Same(list, list.Swap(0, 2).Swap(1, 1));
            Assert.Equal(new[] { 3, 2, 1 }, list);
            // JoinToString puts a comma and a space after every element, the last one included,
            // and an empty list gives an empty string.
            Assert.Equal("3, 2, 1, ", list.JoinToString());
            Assert.Equal("", new List<int>().JoinToString());
            // On an empty list Random throws IndexOutOfRangeException, whereas RandomOrDefault
            // returns null.
            Assert.Throws<IndexOutOfRangeException>(() => new List<int>().Random());
            Assert.Null(new List<string>().RandomOrDefault());
            Assert.Equal("x", new[] { "x" }.RandomOrDefault());
            // Three hundred draws from three items must come out as exactly 1, 2 and 3, so the
            // last index can be reached and no value from outside the list appears.
            Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, 300).Select(_ => list.Random()).Distinct().OrderBy(x => x));
        }

        [Fact]
        public void RichTextTagsWrapTheTextInTheHexColourOrBold()
        {
            Assert.Equal("<color=#ff0000>Hi</color>", "Hi".AppendColorTag("#ff0000"));
            Assert.Equal("<b>Hi</b>", "Hi".AppendBoldTag());
        }

        [Fact]
        public void HexStringTruncatesChannelsAndAlwaysWritesOpaqueAlpha()
        {
            // Each channel is scaled by 255 and truncated. So 0.5 gives 127.5, which becomes 127
            // (7F) rather than 128. The alpha suffix is ff even though the alpha passed in is 0.
            Assert.Equal("#FF007Fff", new Color(1f, 0f, 0.5f, 0f).ToHexString());
        }

        [Fact]
        public void TransformChildrenGoAtFrameEndAndLocalSettersKeepTheOtherAxes()
        {
            var root = new GameObject("root").transform;
            var kids = Enumerable.Range(0, 3).Select(i => new GameObject("c" + i)).ToArray();
            foreach (var kid in kids)
            {
                kid.transform.SetParent(root, false);
            }
            // DestroyChildren only queues the destruction. The children stay attached until
            // EngineLoop.Step runs a frame, and after that each compares equal to null through
            // Unity's overloaded equality.
            root.DestroyChildren();
            Assert.Equal(3, root.childCount);
            EngineLoop.Step();
            Assert.Equal(0, root.childCount);
            Assert.All(kids, k => Assert.True(k == null));

            root.localPosition = new Vector3(1, 2, 5);
            // Each local setter replaces one coordinate and returns the transform, so z keeps its
            // 5.
            Assert.Same(root, root.SetLocalX(7).SetLocalY(8));
            Assert.Equal(new Vector3(7, 8, 5), root.localPosition);
            Assert.Equal(new Vector3(3, 4, 5), root.SetLocalXY(3, 4).localPosition);
        }

        [Fact]
        public void RectTransformSettersChainAndOffsetAndSizeWriteAndRead()
        {
            var rt = (RectTransform)new GameObject("r", typeof(RectTransform)).transform;
            // Every setter returns the same RectTransform. Trace: SetX 40 and then AddX -10 gives
            // 30, and SetY 7 and then AddY 3 gives 10.
            Assert.Same(rt, rt.SetX(40).SetY(7).AddX(-10).AddY(3));
            Assert.Equal(new Vector2(30, 10), rt.GetPosition());
            rt.SetPosition(1, 2);
            Assert.Equal((1f, 2f), (rt.GetX(), rt.GetY()));
            Assert.Same(rt, rt.SetWidth(120).SetHeight(80));
            Assert.Equal(new Vector2(120, 80), rt.GetSize());
            Assert.Equal((120f, 80f), (rt.GetWidth(), rt.GetHeight()));
        }

        [Fact]
        public void PrefHelperStoresBoolsAsIntsAndDoublesExactly()
        {
            PlayerPrefHelper.SetBool("b", true);
            Assert.Equal(1, PlayerPrefs.GetInt("b"));
            Assert.True(PlayerPrefHelper.GetBool("b"));
            PlayerPrefHelper.SetBool("b", false);
            Assert.Equal(0, PlayerPrefs.GetInt("b", 9));
            // Bools are stored as the ints 1 or 0. GetBool is not a nonzero test, though: a stored
            // 2 reads false, and so does a missing key.
            PlayerPrefs.SetInt("b", 2);
            Assert.False(PlayerPrefHelper.GetBool("b"));
            Assert.False(PlayerPrefHelper.GetBool("none"));

            // As a double, 0.1 + 0.2 is not exactly 0.3. Matching that same sum shows the value
            // comes back at full double precision.
            PlayerPrefHelper.SetDouble("d", 0.1 + 0.2);
            Assert.Equal(0.1 + 0.2, PlayerPrefHelper.GetDouble("d"));
            Assert.Equal(2.5, PlayerPrefHelper.GetDouble("none", 2.5));
            Assert.Equal(0.0, PlayerPrefHelper.GetDouble("none"));
        }

        [Fact]
        public void SerializerRoundTripsJsonAndReadsAMissingKeyAsNull()
        {
            // GetData builds a new Box from the stored JSON, including its list. A key that was
            // never written gives null rather than an empty instance.
            Assert.True(PlayerPrefsSerializer.SetData("k", new Box { n = 3, s = "a", list = new List<int> { 1, 2 } }));
            var box = PlayerPrefsSerializer.GetData<Box>("k");
            Assert.Equal((3, "a"), (box.n, box.s));
            Assert.Equal(new[] { 1, 2 }, box.list);
            Assert.Null(PlayerPrefsSerializer.GetData<Box>("missing"));
        }

        [Fact]
        public void EncryptedDataRoundTripsHiddenAndBoundToItsKey()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            PlayerPrefs.FilePath = file;
            try
            {
                // raw flushes prefs to the file and parses it as a flat map from string to string,
                // so the test can see the stored keys and values.
                Func<Dictionary<string, string>> raw = () =>
                {
                    PlayerPrefs.Save();
                    return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
                };
                Assert.True(PlayerPrefsSerializer.SetEncryptData("Secret", new Box { n = 7, s = "plainword" }));
                var box = PlayerPrefsSerializer.GetEncryptData<Box>("Secret");
                Assert.Equal((7, "plainword"), (box.n, box.s));
                Assert.Null(PlayerPrefsSerializer.GetEncryptData<Box>("Other"));

                // There is exactly one entry. Neither its key nor its value contains the readable
                // key name, the text value or the quoted field name, so both key and payload are
                // transformed before they are stored.
                var stored = Assert.Single(raw());
                Assert.DoesNotContain("Secret", stored.Key);
                Assert.DoesNotContain("plainword", stored.Value);
                Assert.DoesNotContain("\"n\"", stored.Value);

                // Once Other has its own entry, Secret's stored value is copied under Other's
                // stored key, and reading Other must then give null. A payload therefore cannot be
                // moved to another key.
                PlayerPrefsSerializer.SetEncryptData("Other", new Box { n = 1 });
                var other = raw().Keys.Single(k => k != stored.Key);
                PlayerPrefs.SetString(other, stored.Value);
                Assert.Null(PlayerPrefsSerializer.GetEncryptData<Box>("Other"));
            }
            finally
            {
                PlayerPrefs.FilePath = null;
                File.Delete(file);
            }
        }

        /// <summary>
        /// Values the enum defines map to their member, as -1 maps to NotActive. 3 is not one of
        /// them and gives None, the fallback the test name calls the default.
        /// </summary>
        [Theory]
        [InlineData(-1, ABTest.ABTestState.NotActive)]
        [InlineData(3, ABTest.ABTestState.None)]
        public void EnumFromIntMapsDefinedValuesAndFallsBackToDefault(int value, ABTest.ABTestState expected)
        {
            Assert.Equal(expected, EnumHelper.FromInt<ABTest.ABTestState>(value));
        }

        [Fact]
        public void ColorUtilHasTwentyStageColoursModeColoursAtLevelOneAndBlackOutside()
        {
            // rgb takes components from 0 to 255 and divides each by 255, so 126 gives about
            // 0.494, and alpha is 1.
            var c = ColorUtil.rgb(255, 126, 0);
            Assert.Equal((1f, 0.494f, 0f, 1f), (c.r, (float)Math.Round(c.g, 3), c.b, c.a));
            Assert.Equal(new Color(c.r, c.g, c.b, 0.4f), ColorUtil.hint(c));

            var modes = Enum.GetValues<StageMode>();
            // Levels 1 to 5 are listed for every mode in enum order, so index (int)mode * 5 holds
            // each mode's level-1 colour. All 20 hex strings must differ.
            var stage = modes.SelectMany(m => Enumerable.Range(1, 5).Select(l => ColorUtil.GetStageColor(m, l).ToHexString())).ToList();
            Assert.Equal(20, stage.Distinct().Count());
            Assert.Equal(modes.Select(m => stage[(int)m * 5]), modes.Select(m => ColorUtil.GetModeColor(m).ToHexString()));
            var black = ColorUtil.rgb(0, 0, 0);
            Assert.Equal(black, ColorUtil.GetStageColor(StageMode.Expert, 0));
            Assert.Equal(black, ColorUtil.GetStageColor(StageMode.Beginner, 6));
            Assert.Equal(black, ColorUtil.GetStageColor((StageMode)9, 1));
            // Two thousand random draws must cover all 20 stage colours and nothing else.
            var drawn = Enumerable.Range(0, 2000).Select(_ => ColorUtil.GetRandomColor().ToHexString()).Distinct();
            Assert.Equal(stage.OrderBy(h => h), drawn.OrderBy(h => h));
        }

        [Fact]
        public void PlayingTimeCountsWholeSecondsSinceResetLessSuspendedTime()
        {
            var time = new PlayingTime();
            EngineLoop.Run(5);
            time.Reset();
            EngineLoop.Run(10.5f);
            Assert.Equal(10, time.PastTimeSec);
            time.Suspend();
            EngineLoop.Run(5);
            time.Resume();
            EngineLoop.Run(2);
            // Trace: 10.5 seconds before Suspend, the 5 suspended seconds left out, and 2 more
            // after Resume make 12.5, which reads as 12.
            Assert.Equal(12, time.PastTimeSec);
            time.Reset();
            EngineLoop.Run(1.5f);
            Assert.Equal(1, time.PastTimeSec);
        }

        [Theory]
        [InlineData(StageMode.Beginner)]
        [InlineData(StageMode.Expert)]
        [InlineData(StageMode.Professional)]
        [InlineData(StageMode.Master)]
        public void ClearingSavesTheStageOpensThreeMoreAndCountsTowardsTheNextMode(StageMode mode)
        {
            // Clearing stage 1 of level 2 sets index 0 of the state array (stage minus one) and
            // unlocks stages up to 4, three past the cleared one.
            mode.UpdateCompleteStates(2, 1);
            Assert.Equal(new[] { true, false }, mode.GetCompleteState(2).Take(2));
            Assert.Equal(4, mode.GetUnlockedMaxStage(2));
            // The unlocked max follows the highest cleared stage plus three, so clearing 10 gives
            // 13. Clearing stage 1 again neither lowers it nor counts twice.
            mode.UpdateCompleteStates(2, 10);
            mode.UpdateCompleteStates(2, 1);
            Assert.Equal(13, mode.GetUnlockedMaxStage(2));
            Assert.Equal(2, mode.GetCompleteCount(2));
            mode.UpdateCompleteStates(2, 99);
            Assert.Equal(100, mode.GetUnlockedMaxStage(2));
            Assert.Throws<IndexOutOfRangeException>(() => mode.UpdateCompleteStates(2, 0));
            Assert.Throws<IndexOutOfRangeException>(() => mode.UpdateCompleteStates(2, 101));

            Func<bool[]> released = () => new[] { PreferenceManager.ReleasedExpert, PreferenceManager.ReleasedProfessional, PreferenceManager.ReleasedMaster };
            // Trace: level 2 already has stages 1, 10 and 99. The loops add 100 in level 1, 100 in
            // level 3 and 46 in level 4, for 249 distinct clears.
            foreach (var (level, count) in new[] { (1, 100), (3, 100), (4, 46) })
            {
                for (var stage = 1; stage <= count; stage++)
                {
                    mode.UpdateCompleteStates(level, stage);
                }
            }
            Assert.Equal(249, mode.GetCompleteCountSummary());
            Assert.Equal(new bool[3], released());
            // The 250th clear sets only the flag at position (int)mode + 1, the mode after the one
            // played. For Master that position is 4, past the three flags, so no flag is set.
            mode.UpdateCompleteStates(5, 1);
            Assert.Equal(250, PreferenceManager.StageCompleteCountOfAll);
            Assert.Equal(250, mode.GetCompleteCountSummary());
            Assert.Equal(Enumerable.Range(1, 3).Select(i => i == (int)mode + 1), released());
        }

        [Fact]
        public void ModesMapToNamesPagesAndTheModeToClearFirst()
        {
            var modes = Enum.GetValues<StageMode>();
            Assert.Equal(new[] { "Beginner", "Expert", "Professional", "Master" }, modes.Select(m => m.GetName()));
            Assert.Equal("professional", StageMode.Professional.GetLowerName());
            Assert.Equal(new[] { 1, 2, 3, 4 }, modes.Select(m => m.GetPageIndex()));
            // Each mode after Beginner needs the one before it. Beginner has no entry, so the
            // lookup throws KeyNotFoundException, and the undefined value 4 makes GetName throw
            // InvalidOperationException.
            Assert.Equal(modes.Take(3), modes.Skip(1).Select(m => m.GetNecessaryUnlockMode()));
            Assert.Throws<KeyNotFoundException>(() => StageMode.Beginner.GetNecessaryUnlockMode());
            Assert.Throws<InvalidOperationException>(() => ((StageMode)4).GetName());
        }

        [Fact]
        public void ConversionParsesAJsonObjectAndNullOtherwise()
        {
            // A JSON object becomes a dictionary whose string and boolean fields keep those types.
            // An array, or text that is not JSON, gives null instead of throwing.
            var data = GAWrapper.ParseConversion("{\"af_status\":\"Non-organic\",\"is_first_launch\":true}");
            Assert.Equal("Non-organic", data["af_status"]);
            Assert.Equal(true, data["is_first_launch"]);
            Assert.Null(GAWrapper.ParseConversion("[1]"));
            Assert.Null(GAWrapper.ParseConversion("not json"));
        }

        [Fact]
        public void DeviceIdsComeThroughTheAndroidBridge()
        {
            var id = IDHelperAndroid.AndroidId();
            Assert.Matches("^[0-9a-f]{16}$", id);
            Assert.Equal(id, IDHelperAndroid.AndroidId());
            Assert.Null(Record.Exception(() => IDHelperAndroid.IMEI()));
        }

        [Fact]
        public void NativePluginReachesTheGamePluginClass()
        {
            // PostShare passes its text and image path through to a log line, which is how the
            // test sees the call arrive.
            Assert.True(NativePlugin.GetDisplayResolutionScale() > 0);
            NativePlugin.PostShare("Cleared!", "https://x/p.png");
            Assert.Contains(Debug.Logs, l => l.Contains("Cleared!") && l.Contains("https://x/p.png"));
        }
    }
}
