// Stand-in for the vehicle physics package's VPGroundParticleEmitter: ground particles; inert.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPGroundParticleEmitter : MonoBehaviour
    {

    }
}
