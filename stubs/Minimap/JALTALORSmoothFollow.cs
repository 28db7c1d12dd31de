// Stand-in for the minimap package's follow script on a minimap camera: it keeps the target it
// is given; the stand-in camera renders nothing, so it does not move.
using UnityEngine;

namespace minimap
{
    public class JALTALORSmoothFollow : MonoBehaviour
    {
        public Transform Target;
    }
}
