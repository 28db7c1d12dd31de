// Stand-in for PlayMaker's FsmEventTarget: events are sent to the action's own FSM (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEventTarget
    {
    }
}
