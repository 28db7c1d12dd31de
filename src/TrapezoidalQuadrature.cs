/// <summary>
/// Running integral of a sampled signal by the trapezoidal rule.
/// </summary>
public class TrapezoidalQuadrature
{
    private float lastValue;
    private bool started;

    public float SumArea { get; private set; }

    /// <summary>
    /// Adds the trapezoid between the last sample and this one, dt apart.
    /// </summary>
    public void Update(float value, float dt)
    {
        if (started) SumArea += 0.5f * (lastValue + value) * dt;
        lastValue = value;
        started = true;
    }
}
