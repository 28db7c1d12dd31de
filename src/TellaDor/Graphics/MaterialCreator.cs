using Assets.Shaders;
using TellaDor.SimulatorModes;
using UnityEngine;

namespace TellaDor.Graphics
{
    /// <summary>
    /// Sets up the materials of its descriptor's part when the part is created: each renderer's
    /// materials become its own, and those that carry the colour mask's colours get the shader's
    /// colour mask turned on.
    /// </summary>
    public class MaterialCreator : DescriptorCreators<MaterialDescriptor, MaterialCreator>, IDescriptorCreators
    {
        public override void InitializeCreator(Mode mode)
        {
            if (_initialized) return;
            _initialized = true;

            foreach (var meshRenderer in GetComponentsInChildren<Renderer>(true))
                foreach (var material in meshRenderer.materials)
                    if (ObjectUtil.IsNotNull(material) && material.HasProperty(ShaderConst.ColorMask0))
                        material.EnableKeyword(ShaderConst.ColorMaskPragma);
        }
    }
}
