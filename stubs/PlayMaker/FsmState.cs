// Stand-in for PlayMaker's FsmState: a named state with its actions and transitions (stand-in, not the vendor's code).
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmState
    {
        public string Name;
        public List<FsmTransition> Transitions = new List<FsmTransition>();
        public List<FsmStateAction> Actions = new List<FsmStateAction>();

        [NonSerialized] internal bool FinishedSent;
    }
}
