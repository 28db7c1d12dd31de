/*
 * Records the colour of the first renderer under an object that has a MaterialDescriptor. It
 * writes on the first frame and whenever the colour differs from the last one written.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the colour of the material of an object with a material descriptor whenever it changes.
    /// </summary>
    public class ReplayMaterialRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.RENDERER_MATERIAL_RECORDER;

        private Renderer meshRenderer;
        private ReplayColorData data;

        /// <summary>
        /// Requires a MaterialDescriptor on this object and a renderer under it, so Init always
        /// finds one.
        /// </summary>
        public override bool ShouldAddRecorder()
        {
            return GetComponent<MaterialDescriptor>() != null && GetComponentInChildren<Renderer>(true) != null;
        }

        protected override void Init()
        {
            // Same lookup that the material player uses, so both work on the same renderer.
            meshRenderer = GetComponentInChildren<Renderer>(true);
        }

        /// <summary>
        /// Writes no header; the frame size is fixed.
        /// </summary>
        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            // FirstFrame short-circuits while data is still null. Unity's Renderer.material gives
            // this renderer its own material instance.
            return FirstFrame || !data.Equals(new ReplayColorData(meshRenderer.material.color));
        }

        protected override void DoRecord()
        {
            // Kept as the baseline for the next comparison.
            data = new ReplayColorData(meshRenderer.material.color);
            data.Write(Writer);
        }
    }
}
