/// <summary>
/// Tells short presses from long ones, given each frame how long the button has been held
/// (0 when released). IsShortTimePulse is true on the frame a press shorter than the long time is
/// released; IsLongTime is true on the frame a held press reaches the long time.
/// </summary>
public class SignalTime
{
    private readonly float longTime;
    private double lastTime;

    public bool IsShortTimePulse { get; private set; }
    public bool IsLongTime { get; private set; }

    public SignalTime(float longTime)
    {
        this.longTime = longTime;
    }

    public void SetSignalTime(double time)
    {
        IsShortTimePulse = time <= 0 && lastTime > 0 && lastTime < longTime;
        IsLongTime = time >= longTime && lastTime < longTime;
        lastTime = time;
    }
}
