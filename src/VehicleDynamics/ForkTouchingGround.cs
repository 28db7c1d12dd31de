/*
 * Delegate that receives the collision source when the fork touches the ground.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public delegate void ForkTouchingGround(GameObject collisionSource);
}
