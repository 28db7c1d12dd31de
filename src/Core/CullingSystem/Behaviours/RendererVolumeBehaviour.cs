/*
 * Enables CulledRenderer when the volume reports it visible and disables it when invisible,
 * logging each switch; the base hooks called first are empty.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Core.CullingSystem.Behaviours
{
    public class RendererVolumeBehaviour : BaseVolumeBehaviour
    {
        [FormerlySerializedAs("renderer")]
        public Renderer CulledRenderer;

        public override void SetInvisibleBehaviour()
        {
            base.SetInvisibleBehaviour();
            CulledRenderer.enabled = false;
            Debug.Log("[Culling System] " + name + " volume renderer off");
        }

        public override void SetVisibleBehaviour()
        {
            base.SetVisibleBehaviour();
            CulledRenderer.enabled = true;
            Debug.Log("[Culling System] " + name + " volume renderer on");
        }
    }
}
