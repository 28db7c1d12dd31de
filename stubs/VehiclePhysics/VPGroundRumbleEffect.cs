// Stand-in for the vehicle physics package's VPGroundRumbleEffect: ground rumble effect; inert.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPGroundRumbleEffect : MonoBehaviour
    {

    }
}
