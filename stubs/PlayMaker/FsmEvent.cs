// Stand-in for PlayMaker's FsmEvent: a named event an action sends to its FSM (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEvent
    {
        public string Name;

        public FsmEvent() { }
        public FsmEvent(string name) { Name = name; }
    }
}
