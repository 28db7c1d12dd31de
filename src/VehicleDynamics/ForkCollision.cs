/*
 * Delegate for a fork collision, given the source object, the AGX contact and its tags.
 */
using agxCollide;
using UnityEngine;

namespace VehicleDynamics
{
    public delegate void ForkCollision(GameObject collisionSource, GeometryContact geometryContact, Tags[] tags);
}
