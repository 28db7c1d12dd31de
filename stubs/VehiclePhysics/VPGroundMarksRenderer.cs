// Stand-in for the vehicle physics package's VPGroundMarksRenderer: tyre marks renderer; inert.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPGroundMarksRenderer : MonoBehaviour
    {

    }
}
