// Stand-in for PlayMaker's FsmVector3: an FSM variable holding a Vector3 (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmVector3 : NamedVariable
    {
        public UnityEngine.Vector3 Value;
    }
}
