/*
 * Turns shadow casting of the first Terrain in this object's hierarchy on or off by distance band,
 * and off when invisible, writing castShadows from CullingUtils.IsCloserOrEqual for each band and
 * maxVisibleDistance.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public class TerrainShadowsCullingBehaviour : BaseCullingBehaviour
    {
        public Terrain terrain;

        /// <summary>
        /// Replaces any inspector-assigned terrain with the result of GetComponentInChildren, which
        /// searches this GameObject first.
        /// </summary>
        protected override void Initialize()
        {
            terrain = GetComponentInChildren<Terrain>();
        }

        public override void SetInvisibleBehaviour()
        {
            SetShadows(false);
        }

        public override void SetVeryNearDistanceBehaviour()
        {
            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance));
        }

        public override void SetNearDistanceBehaviour()
        {
            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance));
        }

        public override void SetMidNearDistanceBehaviour()
        {
            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance));
        }

        public override void SetMidDistanceBehaviour()
        {
            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance));
        }

        public override void SetMidFarDistanceBehaviour()
        {
            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance));
        }

        public override void SetFarDistanceBehaviour()
        {
            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance));
        }

        public override void SetVeryFarDistanceBehaviour()
        {
            SetShadows(CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance));
        }

        /// <summary>
        /// Written on every call, even when the value is unchanged. Unlike the renderer shadow
        /// behaviour, no original setting is kept, so true always turns castShadows on.
        /// </summary>
        private void SetShadows(bool set)
        {
            terrain.castShadows = set;
        }
    }
}
