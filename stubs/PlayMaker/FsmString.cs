// Stand-in for PlayMaker's FsmString: an FSM variable holding a string (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmString : NamedVariable
    {
        public string Value;
    }
}
