/*
 * Converts a Unity Color into an RGB hex string with a fixed ff alpha.
 */
using UnityEngine;

public static class ColorExtensions
{
    public static string ToHexString(this Color color)
    {
        // Truncation, not rounding: 0.5 * 255 = 127.5 becomes 127, written as 7F.
        int r = (int)(color.r * 255f);
        int g = (int)(color.g * 255f);
        int b = (int)(color.b * 255f);
        return string.Format("#{0:X2}{1:X2}{2:X2}ff", r, g, b);
    }
}
