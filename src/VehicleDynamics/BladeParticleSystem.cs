using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The snow particles thrown by one side of a blade.
    /// </summary>
    [Serializable]
    public class BladeParticleSystem
    {
        public enum BladePosition
        {
            Left,
            Right
        }

        public GameObject particleSystemGO;
        public BladePosition bladePosition;
    }
}
