/*
 * Shows or hides the heightmap of the first Terrain in this object's hierarchy by distance band,
 * and hides it when invisible. Each band writes drawHeightmap from CullingUtils.IsCloserOrEqual
 * for that band and maxVisibleDistance, on every call, with no check of the current value.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public class TerrainCullingBehaviour : BaseCullingBehaviour
    {
        public Terrain terrain;

        /// <summary>
        /// Overwrites any terrain assigned in the inspector; GetComponentInChildren also checks
        /// this GameObject itself and returns null when it finds no Terrain.
        /// </summary>
        protected override void Initialize()
        {
            terrain = GetComponentInChildren<Terrain>();
        }

        public override void SetInvisibleBehaviour()
        {
            Draw(false);
        }

        public override void SetVeryNearDistanceBehaviour()
        {
            Draw(CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance));
        }

        public override void SetNearDistanceBehaviour()
        {
            Draw(CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance));
        }

        public override void SetMidNearDistanceBehaviour()
        {
            Draw(CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance));
        }

        public override void SetMidDistanceBehaviour()
        {
            Draw(CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance));
        }

        public override void SetMidFarDistanceBehaviour()
        {
            Draw(CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance));
        }

        public override void SetFarDistanceBehaviour()
        {
            Draw(CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance));
        }

        public override void SetVeryFarDistanceBehaviour()
        {
            Draw(CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance));
        }

        /// <summary>
        /// Only the heightmap flag changes; trees and foliage are governed by a separate Terrain
        /// flag that is left alone.
        /// </summary>
        private void Draw(bool set)
        {
            terrain.drawHeightmap = set;
        }
    }
}
