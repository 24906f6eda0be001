/*
 * Converts between six-digit hex color strings and Unity Color values.
 */
using System;
using UnityEngine;

namespace Chat
{
    internal static class ColorUtil
    {
        //color string: rrggbb
        public static Color ParseHexColor(string colorOfString)
        {
            // A string that is not exactly six characters long, or that fails to parse as hex,
            // gives opaque white instead of throwing.
            if (colorOfString.Length != 6)
            {
                return Color.white;
            }

            int colorIntValue;

            try
            {
                colorIntValue = Convert.ToInt32(colorOfString, 16);
            }
            catch (System.FormatException)
            {
                return Color.white;
            }

            // Each byte is scaled to the range 0 to 1; for example, "FF8000" gives r 1, g 128/255
            // ≈ 0.502 and b 0, with alpha forced to 1.
            float vDivisor = 1.0f / 255.0f;

            Color c = Color.white;
            c.r = vDivisor * ((colorIntValue >> 16) & 0xff);
            c.g = vDivisor * ((colorIntValue >> 8) & 0xff);
            c.b = vDivisor * ((colorIntValue) & 0xff);
            c.a = 1;

            return c;
        }

        public static String ToHexString(Color color)
        {
            // Each channel is scaled by 255 and truncated, not rounded, then packed as RRGGBB in
            // six uppercase hex digits. For example, (1, 0.5, 0) gives 255, 127, 0, which is
            // "FF7F00"; alpha is ignored.
            int r = (int)(255*color.r);
            int g = (int)(255*color.g);
            int b = (int)(255*color.b);
            return ((r << 16) + (g << 8) + b).ToString("X6");
        }

    }
}
