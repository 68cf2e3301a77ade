/*
 * Supplies the game's colors from 0–255 channel values. GetStageColor maps a mode and a level from
 * 1 to 5 to one fixed color. PanelColors holds the same twenty colors in the same order (Beginner
 * 1–5, then Expert, Professional and Master), and GetRandomColor draws from it. Any other case
 * comes back black.
 */
using UnityEngine;
 
namespace fill
{ 
    public static class ColorUtil
    {
        /// <summary>
        /// Seeded from the tick count, so each run draws a different sequence.
        /// </summary>
        private static readonly System.Random random = new System.Random(System.Environment.TickCount);

        private static readonly Color[] PanelColors =
        {
            rgb(38, 175, 85),
            rgb(38, 175, 119),
            rgb(38, 173, 175),
            rgb(38, 141, 175),
            rgb(38, 112, 175),
            rgb(38, 80, 175),
            rgb(83, 38, 175),
            rgb(138, 38, 175),
            rgb(175, 38, 144),
            rgb(175, 38, 90),
            rgb(175, 38, 38),
            rgb(175, 80, 38),
            rgb(175, 106, 38),
            rgb(175, 160, 38),
            rgb(85, 75, 5),
            rgb(255, 126, 0),
            rgb(223, 27, 110),
            rgb(29, 228, 99),
            rgb(25, 158, 202),
            rgb(0, 0, 0),
        };
        
        /// <summary>
        /// Divides each channel by 255 and keeps the default alpha of 1, so rgb(38, 175, 85) gives
        /// about (0.149, 0.686, 0.333).
        /// </summary>
        public static Color rgb(int r, int g, int b)
        {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
        }

        /// <summary>
        /// Keeps the hue and sets alpha to 0.4, whatever the input alpha was.
        /// </summary>
        public static Color hint(Color origColor)
        {
            return new Color(origColor.r, origColor.g, origColor.b, 0.4f);
        }

        public static Color GetRandomColor()
        {
            // Next(20) yields 0 to 19, so any palette entry can be returned.
            var index = random.Next(PanelColors.Length);
            return PanelColors[index];
        }
        
        /// <summary>
        /// A mode's color is its level 1 color.
        /// </summary>
        public static Color GetModeColor(StageMode stageMode)
        {
            return GetStageColor(stageMode, 1);
        }

        public static Color GetStageColor(StageMode stageMode, int level)
        {
            switch (stageMode)
            {
                case StageMode.Beginner:
                    switch (level)
                    {
                        case 1:
                            return rgb(38, 175, 85);
                        case 2:
                            return rgb(38, 175, 119);
                        case 3:
                            return rgb(38, 173, 175);
                        case 4:
                            return rgb(38, 141, 175);
                        case 5:
                            return rgb(38, 112, 175);
                    }
                    // When the level matches none of the cases, break falls through to the black
                    // default below.
                    break;
                case StageMode.Expert:
                    switch (level)
                    {
                        case 1:
                            return rgb(38, 80, 175);
                        case 2:
                            return rgb(83, 38, 175);
                        case 3:
                            return rgb(138, 38, 175);
                        case 4:
                            return rgb(175, 38, 144);
                        case 5:
                            return rgb(175, 38, 90);
                    }
                    break;
                case StageMode.Professional:
                    switch (level)
                    {
                        case 1:
                            return rgb(175, 38, 38);
                        case 2:
                            return rgb(175, 80, 38);
                        case 3:
                            return rgb(175, 106, 38);
                        case 4:
                            return rgb(175, 160, 38);
                        case 5:
                            return rgb(85, 75, 5);
                    }
                    break;
                case StageMode.Master:
                    switch (level)
                    {
                        case 1:
                            return rgb(255, 126, 0);
                        case 2:
                            return rgb(223, 27, 110);
                        case 3:
                            return rgb(29, 228, 99);
                        case 4:
                            return rgb(25, 158, 202);
                        case 5:
                            return rgb(0, 0, 0);
                    }
                    break;
            }
            // Reached for a level outside 1–5 or an unknown mode. Master level 5 is also black, so
            // black alone does not tell these cases apart.
            return rgb(0, 0, 0);
        }
    }
}
