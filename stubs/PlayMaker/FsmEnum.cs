// Stand-in for PlayMaker's FsmEnum: an FSM variable holding an enum value (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmEnum : NamedVariable
    {
        public Enum Value;

        public static implicit operator FsmEnum(Enum value) => new FsmEnum { Value = value };
    }
}
