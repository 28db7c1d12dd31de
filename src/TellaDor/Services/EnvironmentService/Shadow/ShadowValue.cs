/*
 * Shadow quality preset for one daytime: distance, cascade count and cascade split positions. When
 * that daytime is applied, ShadowManager copies each value into QualitySettings.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    [Serializable]
    public partial class ShadowValue
    {
        [SerializeField] private float _shadowDistance;
        [SerializeField] private ShadowCascades _shadowCascades;
        /// <summary>
        /// Reachable both directly and through ShadowCascade2Split.
        /// </summary>
        [SerializeField] public float _shadowCascade2Split;

        public ShadowValue()
        {
            // Starts the four-cascade split as a zero vector.
            _shadowCascade4Split = new Vector3();
        }

        public float ShadowDistance
        {
            get { return _shadowDistance; }
            set { _shadowDistance = value; }
        }

        public ShadowCascades ShadowCascades
        {
            get { return _shadowCascades; }
            set { _shadowCascades = value; }
        }

        public float ShadowCascade2Split
        {
            get { return _shadowCascade2Split; }
            set { _shadowCascade2Split = value; }
        }

        public Vector3 ShadowCascade4Split
        {
            get { return _shadowCascade4Split; }
            set { _shadowCascade4Split = value; }
        }
    }
}
