// Stand-in for AGXUnity.AttachmentPair: the objects a constraint joins, its reference object (a wheel's
// own body) and the object it is connected to (the body the wheel carries) (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    [System.Serializable]
    public class AttachmentPair
    {
        public GameObject ReferenceObject;
        public GameObject ConnectedObject;
    }
}
