/*
 * Converts Unity colors to and from eight-digit hex strings, and builds them from 0–255 channel
 * values.
 */
using UnityEngine;

public class ColorTool {
    public static string ColorToHex(Color color) {
        int r = Mathf.RoundToInt(color.r * 255.0f);
        int g = Mathf.RoundToInt(color.g * 255.0f);
        int b = Mathf.RoundToInt(color.b * 255.0f);
        int a = Mathf.RoundToInt(color.a * 255.0f);

        // Rounds each channel to 0–255 and writes RRGGBBAA in uppercase, so Color(1, 0.5, 0, 1)
        // gives FF8000FF.
        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
    }

    /// <summary>
    /// Expects at least eight hex digits with no prefix and reads only the first eight. It throws
    /// on shorter or non-hex input.
    /// </summary>
    public static Color HexToColor(string hex) {
        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte ba = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color(br / 255f, bg / 255f, bb / 255f, ba / 255f);
    }

    /// <summary>
    /// Takes channels on a 0–255 scale, each defaulting to 255 (opaque white), so (128, 0, 0) gives
    /// about (0.502, 0, 0, 1).
    /// </summary>
    public static Color ValueToColor(float _r = 0xFF, float _g = 0xFF, float _b = 0xFF, float _a = 0xFF) {
        float r = _r / 0xFF;
        float g = _g / 0xFF;
        float b = _b / 0xFF;
        float a = _a / 0xFF;

        return new Color(r, g, b, a);
    }
}
