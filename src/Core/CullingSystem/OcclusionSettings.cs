/*
 * Serializable occlusion options for the inspector: a switch that is off by default, the interval
 * between checks, and the occluding layers.
 */
using System;
using UnityEngine;

namespace Core.CullingSystem
{
    [Serializable]
    public class OcclusionSettings
    {
        public bool doOcclusion = false;
        /// <summary>
        /// Seconds between occlusion checks.
        /// </summary>
        public float occlusionRate = 1f;
        public LayerMask occludingMask;
    }
}
