// Stand-in for PlayMaker's FsmObject: an FSM variable holding an object (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmObject : NamedVariable
    {
        public UnityEngine.Object Value;
    }
}
