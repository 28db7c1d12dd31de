// Stand-in for the vegetation package's shader controller settings: the heading, the flags and the
// named label, boolean and float properties that a controller offers and reads back.
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies.Shaders
{
    public class ShaderControllerSettings
    {
        public string Heading;
        public string Description;
        public bool LODFadePercentage;
        public bool LODFadeCrossfade;
        public bool SampleWind;
        public bool SupportsInstantIndirect;
        public bool BillboardHDWind;

        private readonly List<string> labels = new List<string>();
        private readonly Dictionary<string, bool> booleans = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void AddLabelProperty(string text) => labels.Add(text);

        public void AddBooleanProperty(string name, string label, string tooltip, bool value) => booleans[name] = value;

        public void AddFloatProperty(string name, string label, string tooltip, float value, float min, float max) =>
            floats[name] = Mathf.Clamp(value, min, max);

        public bool GetBooleanPropertyValue(string name) => booleans[name];

        public float GetFloatPropertyValue(string name) => floats[name];

        /// <summary>The property's value on the first material that has it; 0 when none has.</summary>
        public static float GetFloatFromMaterials(Material[] materials, string property)
        {
            foreach (var material in materials)
                if (material != null && material.HasProperty(property))
                    return material.GetFloat(property);
            return 0f;
        }
    }
}
