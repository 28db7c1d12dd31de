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
}
