// Stand-in for UnityEngine.Renderer: keeps materials, property block and flags; draws nothing (engine stand-in, not the engine's code).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] materialsValue = new Material[0];
        private bool instanced;
        private MaterialPropertyBlock block;

        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Material sharedMaterial
        {
            get => materialsValue.Length > 0 ? materialsValue[0] : null;
            set { if (materialsValue.Length == 0) materialsValue = new Material[1]; materialsValue[0] = value; }
        }

        public Material[] sharedMaterials { get => (Material[])materialsValue.Clone(); set => materialsValue = (Material[])(value ?? new Material[0]).Clone(); }

        /// <summary>The first use of material(s) gives the renderer its own copies, as the engine does.</summary>
        public Material material { get { Instance(); return sharedMaterial; } set { sharedMaterial = value; instanced = true; } }
        public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; instanced = true; } }

        private void Instance()
        {
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < materialsValue.Length; i++)
                if (materialsValue[i] != null) materialsValue[i] = new Material(materialsValue[i]) { name = materialsValue[i].name + " (Instance)" };
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) => SetPropertyBlock(properties, 0);
        /// <summary>
        /// The material index is ignored in both set and get, so one block serves every material,
        /// unlike Unity, which keeps a block per material index.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            block = properties == null ? null : new MaterialPropertyBlock { values = new System.Collections.Generic.Dictionary<int, object>(properties.values) };
        }
        public void GetPropertyBlock(MaterialPropertyBlock properties) => GetPropertyBlock(properties, 0);
        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            properties.Clear();
            if (block != null) foreach (var kv in block.values) properties.values[kv.Key] = kv.Value;
        }
    }
}
