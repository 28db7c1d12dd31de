/// <summary>
/// The instructor's training manager hot keys: the instructor key map names none yet.
/// </summary>
public class TrainingManagerInput : BasicPIInputProxy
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
