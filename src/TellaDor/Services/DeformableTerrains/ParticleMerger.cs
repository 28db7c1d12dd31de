/*
 * Returns particle soil to the terrain on contact. The constructor subscribes to the terrain's
 * particle contact event. For each contacted particle that is alive, slow enough and over a
 * non-blocked sample, a share of its volume becomes height on that sample. The particle then
 * shrinks, or dies once it is too small.
 */
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Gives the soil of resting particles back to the terrain they touch: a particle whose kinetic
    /// energy is under the terrain's merge threshold hands mergeSpeed of its volume each contact
    /// to the sample under it and shrinks; under the minimum radius it merges whole and dies.
    /// </summary>
    public class ParticleMerger
    {
        private readonly DeformableTerrain _terrain;
        private readonly DeformableTerrain.SetHeightOffsetOperation _heightOffset = new DeformableTerrain.SetHeightOffsetOperation();

        public ParticleMerger(DeformableTerrain terrain, IParticleManager manager)
        {
            _terrain = terrain;
            terrain.OnParticleContact += OnParticleContact;
        }

        private void OnParticleContact(IParticleManager particles, Manager.ContactData[] contactData, int[] contactIndices, int start, int end)
        {
            // With merging off, or a negative threshold, every contact is left untouched.
            if (!_terrain.enableMerge || _terrain.mergeThreshold < 0)
                return;

            ref var sizes = ref _terrain.SizeData;
            Vector3 solverPosition = _terrain.obiSolver.transform.position;
            for (int i = start; i <= end; i++)
            {
                int particle = contactIndices[i];
                // This is kinetic energy per unit mass, ½v²; for example, speed 2 gives 2, which
                // passes only if mergeThreshold is at least 2.
                if (particles.IsParticleDead(particle) || 0.5f * particles.GetParticleVelocity(particle).sqrMagnitude > _terrain.mergeThreshold)
                    continue;

                // Adds the solver's position to turn the particle's position into world space for
                // the sample lookup.
                Vector3 position = particles.GetParticlePosition(particle) + solverPosition;
                _terrain.GetSampleFromPosition(position.x, position.z, out int x, out int z, out _, out _);
                if (x < 0 || z < 0 || x >= sizes.NumSamplesX || z >= sizes.NumSamplesZ || _terrain.GetSampleStatus(x, z, DeformableTerrain.SampleStatus.Blocked))
                    continue;

                float volume = particles.GetParticleVolume(particle);
                float merged = volume * _terrain.mergeSpeed;
                // Radius scales with the cube root of the volume left; for example, mergeSpeed 0.5
                // leaves half the volume and about 0.794 of the radius.
                float radius = particles.GetParticleRadius(particle) * Mathf.Pow((volume - merged) / volume, 1f / 3f);
                if (radius < _terrain.mergeMinParticleRadius)
                {
                    // The particle is too small to keep, so its whole volume goes to the terrain
                    // and its volume drops to zero.
                    merged = volume;
                    particles.KillParticle(particle);
                }
                else
                {
                    particles.SetParticleRadius(particle, radius);
                }
                particles.SetParticleVolume(particle, volume - merged);

                // The volume spread over one sample's area gives the height added; for example,
                // 0.02 over a 0.5 × 0.5 sample raises it by 0.08.
                var data = new TerrainSetOperationData(x, z, merged / (sizes.SampleSizeX * sizes.SampleSizeZ), false, DeformableTerrain.SampleStatus.None, false);
                ITerrainSetOperation operation = _heightOffset;
                _terrain.ExecuteSetOperation(ref operation, ref data);
            }
        }
    }
}
