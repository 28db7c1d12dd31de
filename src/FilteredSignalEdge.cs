using System;
using UnityEngine;

/// <summary>
/// A boolean signal filtered in time: the output goes high once the raw signal has been true for
/// timeToHigh seconds, and low once it has been false for timeToLow seconds. Each change gives a
/// one-update pulse (HighPulse, LowPulse) and fires OnHigh or OnLow.
/// </summary>
public class FilteredSignalEdge
{
    private readonly Func<bool> source;
    private readonly float timeToHigh;
    private readonly float timeToLow;
    private float elapsed;

    public event Action OnHigh;
    public event Action OnLow;

    public bool RawSignal { get; private set; }
    public bool Signal { get; private set; }
    public bool HighPulse { get; private set; }
    public bool LowPulse { get; private set; }

    public FilteredSignalEdge(float timeToHigh, float timeToLow)
    {
        this.timeToHigh = timeToHigh;
        this.timeToLow = timeToLow;
    }

    public FilteredSignalEdge(Func<bool> source, float timeToHigh, float timeToLow) : this(timeToHigh, timeToLow)
    {
        this.source = source;
    }

    /// <summary>
    /// Samples the signal given at construction.
    /// </summary>
    public void Update()
    {
        Update(source());
    }

    /// <summary>
    /// Feeds this frame's raw value; time advances by Time.deltaTime.
    /// </summary>
    public void Update(bool raw)
    {
        HighPulse = false;
        LowPulse = false;
        if (raw != RawSignal) elapsed = 0;
        RawSignal = raw;
        if (raw == Signal) return;

        elapsed += Time.deltaTime;
        if (elapsed < (raw ? timeToHigh : timeToLow)) return;

        Signal = raw;
        elapsed = 0;
        if (raw)
        {
            HighPulse = true;
            OnHigh?.Invoke();
        }
        else
        {
            LowPulse = true;
            OnLow?.Invoke();
        }
    }
}
