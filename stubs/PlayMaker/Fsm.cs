// Stand-in for PlayMaker's Fsm, states and transitions (stand-in, not the vendor's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class Fsm
    {
        public string Name = "FSM";
        public FsmVariables Variables = new FsmVariables();
        public List<FsmState> States = new List<FsmState>();
        public List<FsmTransition> GlobalTransitions = new List<FsmTransition>();
        public string ActiveStateName = string.Empty;
        public string LastEventName;

        public FsmState ActiveState => States.FirstOrDefault(s => s.Name == ActiveStateName);

        public FsmState AddState(string name)
        {
            var state = new FsmState { Name = name };
            States.Add(state);
            if (States.Count == 1) ActiveStateName = name;
            return state;
        }

        public void Event(string eventName)
        {
            LastEventName = eventName;
            var transition = GlobalTransitions.Concat(ActiveState?.Transitions ?? new List<FsmTransition>())
                .FirstOrDefault(t => t.EventName == eventName);
            if (transition != null && States.Any(s => s.Name == transition.ToState)) ActiveStateName = transition.ToState;
        }
    }

    [Serializable]
    public class FsmState
    {
        public string Name;
        public List<FsmTransition> Transitions = new List<FsmTransition>();
    }

    [Serializable]
    public class FsmTransition
    {
        public string EventName;
        public string ToState;
    }
}
