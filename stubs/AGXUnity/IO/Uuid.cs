// Stand-in for AGXUnity.IO.Uuid: the id component of a GameObject (physics package stand-in).
using UnityEngine;

namespace AGXUnity.IO
{
    public class Uuid : MonoBehaviour
    {
        public agx.Uuid Native { get; set; }
    }
}
