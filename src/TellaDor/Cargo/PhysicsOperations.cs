/*
 * Offers two ways to reposition objects: a behaviour that moves only the Unity transform, and
 * extension methods that teleport a native AGX rigid body and leave it at rest.
 */
using agx;
using AGXUnity;
using AGXUnity.Utils;
using TellaDor.AGX;
using UnityEngine;

namespace TellaDor.Cargo
{
    public class FakePhysicsOperationBehaviour : MonoBehaviour, ISimulationPhysicsOperations
    {
        public void Translate(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }

        /// <summary>
        /// makeInitial is ignored, since this behaviour keeps no respawn pose.
        /// </summary>
        public void Translate(Vector3 pos, Quaternion rot , bool makeInitial)
        {
            Translate(pos, rot);
        }
    }
    
}  

namespace TellaDor.AGX
{
    public static class PhysicsOperations
    {
        private static readonly agx.Vec3 _velocityZero = new agx.Vec3(0, 0, 0);

        public static void Translate(this agx.RigidBody rb, Vector3 position, Quaternion rotation)
        {
            // The body is disabled while its pose and velocities are set, then re-enabled within
            // the same call, with no wait for physics steps.
            rb.setEnable(false);
            rb.setPosition(position.ToHandedVec3());
            rb.setRotation(rotation.ToHandedQuat());
            rb.setVelocity(_velocityZero);
            rb.setAngularVelocity(_velocityZero);
            rb.setEnable(true);
        }
        
        /// <summary>
        /// Same sequence, but it takes a complete AGX transform instead of a converted Unity
        /// position and rotation.
        /// </summary>
        public static void Translate(this agx.RigidBody rb, agx.AffineMatrix4x4 transform)
        {
            rb.setEnable(false);
            rb.setTransform(transform);
            rb.setVelocity(_velocityZero);
            rb.setAngularVelocity(_velocityZero);
            rb.setEnable(true);
        }
    }
}
