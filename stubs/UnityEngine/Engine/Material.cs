// Stand-in for UnityEngine.Material: keeps its shader, properties and keywords, readable back (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Dictionary<int, object> values = new Dictionary<int, object>();
        private HashSet<string> keywords = new HashSet<string>();
        private Dictionary<string, string> tags = new Dictionary<string, string>();

        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        private T Get<T>(int id, T fallback) => values.TryGetValue(id, out var v) && v is T t ? t : fallback;

        /// <summary>
        /// True only for a property set on this material, while Unity checks whether the material's
        /// shader declares the property.
        /// </summary>
        public bool HasProperty(string name) => values.ContainsKey(Shader.PropertyToID(name));

        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public float GetFloat(string name) => Get(Shader.PropertyToID(name), 0f);
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => Get(Shader.PropertyToID(name), Color.white);
        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name), null);

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);

        public void SetOverrideTag(string tag, string val) => tags[tag] = val;
        /// <summary>
        /// Does nothing here, while Unity activates the given shader pass for immediate-mode
        /// rendering.
        /// </summary>
        public void SetPass(int pass) { }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            values = new Dictionary<int, object>(mat.values);
            keywords = new HashSet<string>(mat.keywords);
            tags = new Dictionary<string, string>(mat.tags);
            renderQueue = mat.renderQueue;
        }
    }
}
