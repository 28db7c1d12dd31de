/// <summary>
/// The instructor's traffic hot keys: the instructor key map names none yet.
/// </summary>
public class TrafficInput : BasicPIInputProxy
{
    protected override void Init()
    {
    }

    protected override bool IsReady()
    {
        return true;
    }

    protected override void Tick()
    {
    }
}
