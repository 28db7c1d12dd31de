/// <summary>
/// Running mean of every value added, kept in two numbers.
/// </summary>
public class TinyMean
{
    private int count;

    public float Mean { get; private set; }

    public void Add(float value)
    {
        count++;
        Mean += (value - Mean) / count;
    }
}
