// Stand-in for UnityEngine.Animation (legacy): keeps its clips (copied with the object) and which one plays, with time and speed per state (engine stand-in, not the engine's code).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private List<AnimationState> states = new List<AnimationState>();
        [SerializeField] private AnimationClip clipValue;

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState { clip = clip, name = newName, length = clip != null ? clip.length : 0f });
        }
        public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);

        public bool Play() => clipValue != null && Play(clipValue.name);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        /// <summary>
        /// The mode is ignored and every other state is disabled, so StopSameLayer acts like
        /// StopAll, unlike Unity, which stops only states on the same layer for StopSameLayer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var other in states) if (other != s) other.enabled = false;
            s.enabled = true;
            s.time = 0f;
            return true;
        }
    }

    [System.Serializable]
    public sealed class AnimationState
    {
        [field: SerializeField] public AnimationClip clip { get; internal set; }
        [field: SerializeField] public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        [field: SerializeField] public float length { get; internal set; }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
