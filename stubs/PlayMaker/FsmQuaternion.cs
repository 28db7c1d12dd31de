// Stand-in for PlayMaker's FsmQuaternion: an FSM variable holding a Quaternion (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmQuaternion : NamedVariable
    {
        public UnityEngine.Quaternion Value;
    }
}
