// Stand-in for the vehicle physics package's VPAudio: vehicle audio; inert.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPAudio : MonoBehaviour
    {

    }
}
