/*
 * Applies the recorded colour to the first renderer found under the object.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives the object's material its recorded colour.
    /// </summary>
    public class ReplayMaterialPlayer : ReplayBasePlayer<ReplayColorData>
    {
        public override void Play(int index)
        {
            var meshRenderer = GetComponentInChildren<Renderer>(true);
            // Unity's Renderer.material gives this renderer its own material instance, so the
            // colour change does not affect other objects that share the material.
            if (meshRenderer != null && RecordData.TryGet(index, out var data) && data != null) meshRenderer.material.color = data.Value;
        }

        protected override void DoDestroy()
        {
        }
    }
}
