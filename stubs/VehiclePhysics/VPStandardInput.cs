// Stand-in for the vehicle physics package's VPStandardInput: the package's own keyboard input; inert (the project's input modules switch it off).
using UnityEngine;

namespace VehiclePhysics
{
    public class VPStandardInput : MonoBehaviour
    {

    }
}
