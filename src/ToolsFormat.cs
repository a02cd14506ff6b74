/*
 * Turns seconds into zero-padded minutes:seconds:hundredths text; for example 75.5 gives
 * "01:15:49".
 */
using UnityEngine;

public class ToolsFormat
{
    /* 时间 */
    public static string FormatTime(float seconds)
    {
        int mins = Mathf.FloorToInt(seconds / 60f);
        int secs = Mathf.FloorToInt(seconds) - mins * 60;
        // The fraction is scaled by 99 rather than 100, so this field never exceeds 98.
        int hundredths = Mathf.FloorToInt((seconds % 1) / 1f * 99f);
        return MakeDigits(mins, 2) + ":" + MakeDigits(secs, 2) + ":" + MakeDigits(hundredths, 2);
    }
    public static string MakeDigits(int val, int numDigits)
    {
        string s = val.ToString();
        // Adds zeros on the left until the length reaches numDigits; longer values stay unchanged.
        for (int i = s.Length, end = numDigits - 1; i <= end; i++) s = "0" + s;
        return s;
    }
}
