// Stand-in for AGXUnity.AttachmentPair: the objects a constraint joins (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class AttachmentPair
    {
        public GameObject ReferenceObject;
    }
}
