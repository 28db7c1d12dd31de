/*
 * Turns all Renderers in this object's hierarchy on or off by distance band, and off when
 * invisible, handing the actual switch to the CullingQueue. Each band sets a queue priority and a
 * desired state from CullingUtils.IsCloserOrEqual against maxVisibleDistance. EnableRenderers
 * enqueues a switch only when the first renderer's enabled flag differs from that state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    [System.Serializable]
    public class RendererCullingBehaviour : BaseCullingBehaviour
    {
        [SerializeField]
        public List<Renderer> renderers = new List<Renderer>();

        public bool useFixedPriority;
        public Priority fixedPriority = Priority.HIGH;

        private bool shouldBeOn = false;
        private Priority priority = Priority.HIGH;

        /// <summary>
        /// FindRenderers clears the serialized list first, so renderers set in the inspector are
        /// replaced by what GetComponentsInChildren returns, which by default skips inactive
        /// objects.
        /// </summary>
        protected override void Initialize()
        {
            FindRenderers();
        }

        public override void SetInvisibleBehaviour()
        {
            shouldBeOn = false;
            EnableRenderers();
        }

        public override void SetVeryNearDistanceBehaviour()
        {
            priority = Priority.HIGH;
            shouldBeOn = CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance);
            EnableRenderers();
        }

        public override void SetNearDistanceBehaviour()
        {
            priority = Priority.HIGH;
            shouldBeOn = CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance);
            EnableRenderers();
        }

        public override void SetMidNearDistanceBehaviour()
        {
            priority = Priority.HIGH;
            shouldBeOn = CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance);
            EnableRenderers();
        }

        public override void SetMidDistanceBehaviour()
        {
            priority = Priority.MEDIUM;
            shouldBeOn = CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance);
            EnableRenderers();
        }

        public override void SetMidFarDistanceBehaviour()
        {
            priority = Priority.MEDIUM;
            shouldBeOn = CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance);
            EnableRenderers();
        }

        public override void SetFarDistanceBehaviour()
        {
            priority = Priority.LOW;
            shouldBeOn = CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance);
            EnableRenderers();
        }

        public override void SetVeryFarDistanceBehaviour()
        {
            priority = Priority.LOW;
            shouldBeOn = CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance);
            EnableRenderers();
        }

        private void FindRenderers()
        {
            renderers.Clear();
            renderers.AddRange(GetComponentsInChildren<Renderer>());
        }
        
        private void EnableRenderers()
        {
            if(HasToUpdate(ShouldBeOn()))
                Queue.Enqueue(this, () => DoEnable(ShouldBeOn()), GetPriority());
        }

        private bool ShouldBeOn()
        {
            return shouldBeOn;
        }

        private bool HasToUpdate(bool newState)
        {
            // An empty list never enqueues; renderers[0] stands for the whole list.
            return renderers.Count > 0 && (renderers[0].enabled != newState);
        }

        /// <summary>
        /// With useFixedPriority set, fixedPriority replaces the band priority for every enqueue.
        /// </summary>
        private Priority GetPriority()
        {
            return useFixedPriority ? fixedPriority : priority;
        }
        
        private void DoEnable(bool enable)
        {
            Debug.Log("[Culling System] " + name + " renderers " + (enable ? "on" : "off"));
            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = enable;
            }
        }
    }
}
