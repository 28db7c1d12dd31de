/*
 * Serializable settings for one ground surface: the PhysicMaterial it matches, its effect
 * components, grip and drag values, a surface category and a free customData slot.
 */
using System;
using UnityEngine;

namespace VehiclePhysics
{
    [Serializable]
    public class GroundMaterial
    {
        public enum SurfaceType
        {
            Hard,
            Soft,
            Neutral
        };

        public UnityEngine.PhysicMaterial physicMaterial;
        public VPGroundMarksRenderer marksRenderer;
        public VPGroundParticleEmitter particleEmitter;
        public VPGroundRumbleEffect rumbleEffect;

        public float grip = 1.0f;
        public float drag = 0.0f;
        public SurfaceType surfaceType = SurfaceType.Hard;
        public object customData = null;
    }
}
