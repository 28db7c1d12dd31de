// Stand-in for PlayMaker's FsmTransition: an event that leads to a state (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmTransition
    {
        public string EventName;
        public string ToState;
    }
}
