// Stand-in for the vehicle physics package's TireFriction: the tyre grip set on a wheel.
using System;

namespace VehiclePhysics
{
    [Serializable]
    public class TireFriction
    {
        public float gripMultiplier = 1.0f;
    }
}
