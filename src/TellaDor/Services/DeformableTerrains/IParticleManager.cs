using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// The particles of the deformable terrains, by solver index: what the terrains read and change
    /// when particles touch them.
    /// </summary>
    public interface IParticleManager
    {
        Vector3 GetParticlePosition(int solverIndex);
        Vector3 GetParticleVelocity(int solverIndex);
        float GetParticleRadius(int solverIndex);
        void SetParticleRadius(int solverIndex, float newRadius);
        float GetParticleVolume(int solverIndex);
        void SetParticleVolume(int solverIndex, float newVolume);
        void KillParticle(int solverIndex);
        bool IsParticleDead(int solverIndex);
    }
}
