// Stand-in for PlayMaker's FsmGameObject: an FSM variable holding a GameObject (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmGameObject : NamedVariable
    {
        public UnityEngine.GameObject Value;
    }
}
