using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The wind that pushes on the vehicles: its velocity, the space it is given in and whether it gusts.
    /// </summary>
    public class DragForceManager : MonoBehaviour
    {
        public Space space = Space.World;
        public Vector3 mainVelocity;
        public bool hasGusts;
    }
}
