using System;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Gathers the volume of the particles that touch it and reports the mass it holds.
    /// </summary>
    public class ParticleDetector : MonoBehaviour
    {
        public bool gatherVolume = true;
        public bool destroyParticlesOnContact = true;
        public float density = 1;

        public event Action<float> OnMassVariation;

        private float volume;

        public void ChangeVolume(float variation)
        {
            volume = Mathf.Max(0, volume + variation);
            OnMassVariation?.Invoke(volume * density);
        }

        public void SetMass(float mass)
        {
            volume = mass / density;
        }
    }
}
