using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// What a snow plough vehicle carries for the deformable snow: where surfaces are cast from,
    /// the cleaners and particles of each blade, and the extra camera.
    /// </summary>
    public class SnowPlowDescriptor : MonoBehaviour
    {
        [Serializable]
        public class SnowPlowObjects
        {
            public GameObject _cleaners;
            public Transform _bones;
            public BladeParticleSystem _particleSystem;
        }

        public Transform surfaceCastPosition;
        public List<SnowPlowObjects> snowPlowObjects = new List<SnowPlowObjects>();
        public GameObject _additionalCamera;
    }
}
