/// <summary>
/// Time formatting for the HUD.
/// </summary>
public static class TimeUtils
{
    /// <summary>
    /// Whole minutes and seconds as "MM:SS"; 125.7 s gives "02:05".
    /// </summary>
    public static string GetTimeAsMMSString(float seconds)
    {
        int time = (int)seconds;
        return (time / 60).ToString("00") + ":" + (time % 60).ToString("00");
    }

    /// <summary>
    /// The sprite names of the four "MM:SS" digits, left to right, each the prefix and its digit;
    /// 125.7 s with no prefix gives "0", "2", "0" and "5".
    /// </summary>
    public static void GetSpritesNameForTime(float seconds, out string minutesTen, out string minutesUnit, out string secondsTen, out string secondsUnit, string prefix)
    {
        int time = (int)seconds;
        minutesTen = prefix + (time / 600 % 10);
        minutesUnit = prefix + (time / 60 % 10);
        secondsTen = prefix + (time % 60 / 10);
        secondsUnit = prefix + (time % 10);
    }
}
