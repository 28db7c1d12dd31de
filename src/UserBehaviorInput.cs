/// <summary>
/// The instructor's driver impairment (alcohol, fatigue) hot keys: the instructor key map names none yet.
/// </summary>
public class UserBehaviorInput : BasicPIInputProxy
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
