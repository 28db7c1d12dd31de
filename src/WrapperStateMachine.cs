/*
 * The base constructor calls CreateStatesAndTransitions and then SetInitialCurrentState. Both run
 * before the derived constructor's body, so they must not rely on anything that body sets.
 */
using System.Collections.Generic;

/// <summary>
/// A state machine over value-holding states, built by the subclass when it is created.
/// </summary>
public abstract class WrapperStateMachine<TValue, TEvent>
{
    protected readonly List<WrapperState<TValue, TEvent>> states = new List<WrapperState<TValue, TEvent>>();
    private WrapperState<TValue, TEvent> currentState;

    protected WrapperStateMachine()
    {
        CreateStatesAndTransitions();
        SetInitialCurrentState();
    }

    /// <summary>
    /// Throws NullReferenceException if SetInitialCurrentState left no current state.
    /// </summary>
    public TValue CurrentValue => currentState.Value;

    public void NextState(TEvent e)
    {
        // The current state chooses the transition; the machine keeps whatever it returns, so a
        // null return makes the next call throw.
        currentState = currentState.NextState(e);
    }

    protected void AddState(WrapperState<TValue, TEvent> state)
    {
        states.Add(state);
    }

    protected void SetCurrentState(WrapperState<TValue, TEvent> state)
    {
        currentState = state;
    }

    protected abstract void CreateStatesAndTransitions();

    protected abstract void SetInitialCurrentState();
}
