/*
 * Converts colours to and from hex strings, and keeps a few fixed colours that are built from hex
 * when the class is first used.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.Helpers
{
    public static class ColorHelper
    {
        /// <summary>
        /// These are parsed during type initialisation, so a parse failure here would surface as a
        /// TypeInitializationException.
        /// </summary>
        public static Color COLOR_DISABLED = HexToColor("80808080");
        public static Color COLOR_DISABLED2 = HexToColor("C8C8C880");
        public static Color COLOR_WHITE = HexToColor("FFFFFFFF");
        public static Color COLOR_AG = HexToColor("ff0000");
        public static Color COLOR_SG = HexToColor("fffc00");
        public static Color COLOR_HG = HexToColor("00ffff");
        public static Color COLOR_MG = HexToColor("00ff00");

        /// <summary>
        /// Writes two uppercase hex digits per channel as RRGGBB. Alpha is left out.
        /// </summary>
        public static string ColorToHex(Color32 color)
        {
            return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        }

        /// <summary>
        /// Strips "0x" and "#" wherever they occur, then reads the first six characters as red,
        /// green and blue. Alpha is read only when exactly eight characters remain; otherwise it is
        /// 255. For example, "#FF8000" gives 255, 128, 0, 255. Fewer than six characters make
        /// Substring throw.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            hex = hex.Replace("0x", "");
            hex = hex.Replace("#", "");

            byte a = 255;
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

            if (hex.Length == 8)
            {
                a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
            }

            return new Color32(r, g, b, a);
        }

        /// <summary>
        /// Returns a new colour with the same RGB and the given alpha, in the 0 to 1 range. The
        /// receiver is a struct and stays unchanged.
        /// </summary>
        public static Color Copy(this Color color, float aplpha)
        {
            return new Color(color.r, color.g, color.b, aplpha);
        }
    }
}
