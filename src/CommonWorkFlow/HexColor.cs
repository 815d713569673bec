/*
 * Turns an "RRGGBBAA" hex string into a Color.
 */
using System.Globalization;
using UnityEngine;

namespace CommonWorkFlow
{
    public class HexColor
    {
        /// <summary>
        /// Needs at least eight hex digits; "FF000080" gives (1, 0, 0, 128/255 ≈ 0.502). Fewer
        /// throw from Substring, non-hex digits throw a FormatException, and extra characters are
        /// ignored.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }
}
