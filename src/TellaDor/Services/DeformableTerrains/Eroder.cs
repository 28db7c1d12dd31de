/*
 * Relaxes over-steep terrain. For each non-blocked sample passed in, it compares heights with the
 * four side neighbours and moves part of any height difference above the slope limit down to the
 * neighbour. Changes go through the terrain's height-offset operation at once, so later samples
 * and sides see heights already altered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Lets soil slide by itself: where the slope from a sample to a side neighbour is steeper
    /// than the terrain's slope threshold, erosionSpeed of the excess height moves down to it.
    /// Blocked samples do not erode.
    /// </summary>
    public class Eroder
    {
        /// <summary>
        /// Side offsets are paired by index: +x, -x, +z, -z. Diagonals are never checked.
        /// </summary>
        private static readonly int[] SidesX = { 1, -1, 0, 0 };
        private static readonly int[] SidesZ = { 0, 0, 1, -1 };

        private readonly DeformableTerrain _terrain;
        private readonly DeformableTerrain.SetHeightOffsetOperation _heightOffset = new DeformableTerrain.SetHeightOffsetOperation();

        public Eroder(DeformableTerrain terrain)
        {
            _terrain = terrain;
        }

        public void ErodeTerrain(List<DeformableTerrain.Sample> samples)
        {
            ref var sizes = ref _terrain.SizeData;
            // This is the largest height step allowed between neighbours; for example, a 30°
            // threshold with 1 m samples gives tan 30° × 1 ≈ 0.577 m.
            float maxStep = Mathf.Tan(_terrain.slopeThreshold * Mathf.Deg2Rad) * sizes.SampleSizeX;
            foreach (var sample in samples)
            {
                if (_terrain.GetSampleStatus(sample.x, sample.z, DeformableTerrain.SampleStatus.Blocked))
                    continue;

                for (int side = 0; side < 4; side++)
                {
                    int x = sample.x + SidesX[side], z = sample.z + SidesZ[side];
                    if (x < 0 || z < 0 || x >= sizes.NumSamplesX || z >= sizes.NumSamplesZ || _terrain.GetSampleStatus(x, z, DeformableTerrain.SampleStatus.Blocked))
                        continue;

                    float step = _terrain.GetNewHeight(sample.x, sample.z, false) - _terrain.GetNewHeight(x, z, false);
                    if (step <= maxStep)
                        continue;

                    // Lowers the sample by the excess times erosionSpeed, then raises the
                    // neighbour by the amount the operation reports as applied. For example, step
                    // 1.0, maxStep 0.577 and speed 0.5 move about 0.21.
                    float moved = -Offset(sample.x, sample.z, -(step - maxStep) * _terrain.erosionSpeed);
                    Offset(x, z, moved);
                }
            }
        }

        private float Offset(int x, int z, float offset)
        {
            var data = new TerrainSetOperationData(x, z, offset, false, DeformableTerrain.SampleStatus.None, false);
            ITerrainSetOperation operation = _heightOffset;
            return _terrain.ExecuteSetOperation(ref operation, ref data);
        }
    }
}
