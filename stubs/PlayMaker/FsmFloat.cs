// Stand-in for PlayMaker's FsmFloat: an FSM variable holding a float (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmFloat : NamedVariable
    {
        public float Value;

        public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
    }
}
