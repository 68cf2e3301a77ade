/*
 * Names sound-effect and music clips by string key and picks a random game track. GetGameBGM
 * builds a new System.Random seeded from Environment.TickCount on every call and returns one of
 * four tracks with equal chance.
 */
using System;

namespace fill
{
    public static class SoundConst
    {
        public const string SE_Select = "se_select";
        public const string SE_Hint = "se_button_hint";
        public const string SE_HintDisable = "se_button_no_hint";
        public const string SE_Complete = "se_clear";
        public const string SE_DrawPanel = "se_color_fill";
        public const string SE_Slide = "se_slide";
        public const string SE_GetHint = "se_get_hint";

        public const string BGM_TOP = "bgm_top";

        public static string GetGameBGM()
        {
            string[] BGM = { "bgm_game_1", "bgm_game_2", "bgm_game_3", "bgm_game_4" };
            // Two calls within the same tick get the same seed and therefore the same track.
            var r = new System.Random(Environment.TickCount);
            int selectedIndex = r.Next(BGM.Length);
            return BGM[selectedIndex];
        }
    }
}
