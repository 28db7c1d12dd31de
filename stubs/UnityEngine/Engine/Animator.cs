// Stand-in for UnityEngine.Animator: keeps its parameters and the state asked to play; no animation is evaluated (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly HashSet<int> triggers = new HashSet<int>();
        private readonly List<string> layers = new List<string> { "Base Layer" };
        private int stateHash;
        private float stateTime;

        [field: SerializeField] public float speed { get; set; } = 1f;

        public static int StringToHash(string name) => name == null ? 0 : Shader.PropertyToID("anim:" + name);

        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public void SetTrigger(string name) => triggers.Add(StringToHash(name));
        public void ResetTrigger(string name) => triggers.Remove(StringToHash(name));

        public int GetLayerIndex(string layerName) => layers.IndexOf(layerName);

        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        /// <summary>
        /// The layer argument is ignored, and GetCurrentAnimatorStateInfo returns the same state
        /// for every layer index.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            stateHash = stateNameHash;
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateHash, stateTime, speed);
        public void StopPlayback() { }
    }

    public struct AnimatorStateInfo
    {
        private readonly int hash;
        internal AnimatorStateInfo(int hash, float normalizedTime, float speed)
        {
            this.hash = hash;
            this.normalizedTime = normalizedTime;
            this.speed = speed;
        }
        public float normalizedTime { get; }
        public float speed { get; }
        /// <summary>
        /// fullPathHash equals shortNameHash in this stub, while in Unity the full path hash also
        /// covers the layer name and so differs from the short name hash.
        /// </summary>
        public int fullPathHash => hash;
        public int shortNameHash => hash;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
    }
}
