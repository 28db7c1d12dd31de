using System.Collections.Generic;

/// <summary>
/// A state holding a value, with the state each event leads to.
/// </summary>
public class WrapperState<TValue, TEvent>
{
    private readonly Dictionary<TEvent, WrapperState<TValue, TEvent>> transitions = new Dictionary<TEvent, WrapperState<TValue, TEvent>>();

    public WrapperState(TValue value)
    {
        Value = value;
    }

    public TValue Value { get; }

    public void AddTransition(TEvent e, WrapperState<TValue, TEvent> state)
    {
        transitions[e] = state;
    }

    /// <summary>
    /// The state the event leads to; an event with no transition keeps this state.
    /// </summary>
    public WrapperState<TValue, TEvent> NextState(TEvent e)
    {
        return transitions.TryGetValue(e, out var state) ? state : this;
    }
}
