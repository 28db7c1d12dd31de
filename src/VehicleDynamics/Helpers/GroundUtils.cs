using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Helpers
{
    public static class GroundUtils
    {
        /// <summary>
        /// A new ground material with the same values; it takes the given physic material, or the
        /// source's when that is null.
        /// </summary>
        public static GroundMaterial Copy(GroundMaterial source, PhysicMaterial physicMaterial)
        {
            return new GroundMaterial
            {
                physicMaterial = physicMaterial != null ? physicMaterial : source.physicMaterial,
                marksRenderer = source.marksRenderer,
                particleEmitter = source.particleEmitter,
                rumbleEffect = source.rumbleEffect,
                grip = source.grip,
                drag = source.drag,
                surfaceType = source.surfaceType,
                customData = source.customData
            };
        }
    }
}
