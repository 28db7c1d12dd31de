using System.Collections.Generic;
using Obi;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Turns soil cut from a terrain into particles: one particle (a cube of one particle
    /// diameter) per particle volume of the cut column, stacked above the new ground. What is
    /// less than a particle is carried over as the sample's accumulated percentage.
    /// </summary>
    public class ParticleGenerator
    {
        private readonly ObiSolver _solver;
        private readonly DeformableTerrain _terrain;
        private readonly ObiEmitterShape _shape;

        public ParticleGenerator(ObiSolver solver, DeformableTerrain terrain, ObiEmitter emitter)
        {
            _solver = solver;
            _terrain = terrain;
            _shape = emitter.GetComponent<ObiEmitterShape>();
        }

        /// <summary>
        /// Adds the particles of a column of the given height to the pending data and to the
        /// emitter's distribution; returns the new accumulated percentage of the sample.
        /// </summary>
        public float CreateParticleColumn(List<Manager.BornParticleData> particleData, int sampleX, int sampleZ, float height, float accumulatedPercentage, bool isNormalized, float heightOffset)
        {
            ref var sizes = ref _terrain.SizeData;
            if (isNormalized) height *= sizes.MaxSizeY;
            float particleVolume = sizes.ParticleDiameter * sizes.ParticleDiameter * sizes.ParticleDiameter;
            float particles = accumulatedPercentage + height * sizes.SampleSizeX * sizes.SampleSizeZ / particleVolume;
            int count = Mathf.FloorToInt(particles);

            Vector3 ground = _terrain.GetPositionFromSample(sampleX, sampleZ, true) - _solver.transform.position;
            for (int i = 0; i < count; i++)
            {
                particleData.Add(new Manager.BornParticleData(particleVolume, sizes.ParticleRadius));
                _shape.distribution.Add(new ObiEmitterShape.DistributionPoint(ground + Vector3.up * ((i + 0.5f) * sizes.ParticleDiameter + heightOffset), Vector3.zero));
            }
            return particles - count;
        }
    }
}
