/*
 * Switches shadow casting on the hierarchy's renderers by distance band and turns it off when
 * invisible. Initialize keeps only renderers whose mode is not Off and records each one's mode, so
 * renderers that started without shadows are never touched. SetShadows restores the recorded mode
 * or sets Off, and skips all work when the first renderer already matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public class ShadowsCullingBehaviour : BaseCullingBehaviour
    {
        public List<Renderer> renderers = new List<Renderer>();

        private readonly Dictionary<Renderer, UnityEngine.Rendering.ShadowCastingMode> originalModes = new Dictionary<Renderer, UnityEngine.Rendering.ShadowCastingMode>();

        protected override void Initialize()
        {
            // Replaces any list assigned in the inspector with the renderers found here.
            renderers = new List<Renderer>();

            foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            {
                if(!renderer.shadowCastingMode.Equals(UnityEngine.Rendering.ShadowCastingMode.Off))
                {
                    renderers.Add(renderer);
                    originalModes[renderer] = renderer.shadowCastingMode;
                }
            }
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

        private void SetShadows(bool set)
        {
            // Example: a renderer recorded as TwoSided goes to Off when set is false and back to
            // TwoSided when set is true; if renderers[0] already casts shadows, a true call
            // returns here.
            if(!HasToUpdate(set))
                return;

            foreach (Renderer renderer in renderers)
            {
                // The mode comes back as it was at initialize, or On for renderers added later.
                UnityEngine.Rendering.ShadowCastingMode original;
                if(!originalModes.TryGetValue(renderer, out original))
                    original = UnityEngine.Rendering.ShadowCastingMode.On;
                renderer.shadowCastingMode = set ? original : UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        private bool HasToUpdate(bool newState)
        {
            // A renderer counts as casting when its mode is anything but Off, so ShadowsOnly and
            // TwoSided both read as on; an empty list never updates.
            return renderers.Count > 0 && ((renderers[0].shadowCastingMode != UnityEngine.Rendering.ShadowCastingMode.Off) != newState);
        }
    }
}
