// Stand-in for UnityEngine's AnimationCurve and Keyframe (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        float m_Time, m_Value, m_InTangent, m_OutTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    }

    // Cubic Hermite segments between keys (tangents are slopes in value per time unit); an infinite
    // tangent makes the segment hold the left key's value. Outside the keys the end values hold.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set
            {
                m_Keys.Clear();
                if (value != null) m_Keys.AddRange(value);
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => m_Keys.Count;

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = FindSegment(time);
            return Hermite(m_Keys[i], m_Keys[i + 1], time, out _);
        }

        int FindSegment(float time)
        {
            int i = 0;
            while (i < m_Keys.Count - 2 && time >= m_Keys[i + 1].time) i++;
            return i;
        }

        static float Hermite(Keyframe k0, Keyframe k1, float time, out float slope)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                slope = 0f;
                return k0.value;
            }
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            slope = ((6f * s2 - 6f * s) * k0.value + (3f * s2 - 4f * s + 1f) * m0
                     + (6f * s - 6f * s2) * k1.value + (3f * s2 - 2f * s) * m1) / dt;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0
                   + (3f * s2 - 2f * s3) * k1.value + (s3 - s2) * m1;
        }

        // The new key takes the curve's slope at its time, so a key added on the curve leaves its shape unchanged.
        public int AddKey(float time, float value)
        {
            float slope = 0f;
            int n = m_Keys.Count;
            if (n >= 2 && time > m_Keys[0].time && time < m_Keys[n - 1].time)
            {
                int i = FindSegment(time);
                Hermite(m_Keys[i], m_Keys[i + 1], time, out slope);
            }
            return AddKey(new Keyframe(time, value, slope, slope));
        }

        // Returns the new key's index, or -1 when a key already sits at that time.
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < key.time) index++;
            if (index < m_Keys.Count && m_Keys[index].time == key.time) return -1;
            m_Keys.Insert(index, key);
            return index;
        }

        public void RemoveKey(int index) => m_Keys.RemoveAt(index);

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // When both times are equal, this stub still builds two keys at that same time with a
            // slope of 0, unlike Unity, which returns a curve holding only the start key.
            float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }
    }
}
