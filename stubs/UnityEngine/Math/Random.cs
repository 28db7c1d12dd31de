// Stand-in for UnityEngine's Random (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    // xorshift128 generator. Unlike the engine, the stand-in starts from a fixed seed (0), so runs repeat.
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static int s_Seed;

        static Random() { InitState(0); }

        public static void InitState(int seed)
        {
            s_Seed = seed;
            uint x = unchecked((uint)seed);
            s0 = Mix(ref x); s1 = Mix(ref x); s2 = Mix(ref x); s3 = Mix(ref x);
            if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
        }

        static uint Mix(ref uint x)
        {
            x = unchecked(x + 0x9E3779B9u);
            uint z = x;
            z = unchecked((z ^ (z >> 16)) * 0x85EBCA6Bu);
            z = unchecked((z ^ (z >> 13)) * 0xC2B2AE35u);
            return z ^ (z >> 16);
        }

        static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // Both ends included.
        public static float value => (NextUInt() & 0x7FFFFFu) / 8388607f;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // The maximum is excluded; with max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            long span = Math.Abs((long)maxExclusive - minInclusive);
            long offset = (long)(NextUInt() % (ulong)span);
            return (int)(maxExclusive > minInclusive ? minInclusive + offset : minInclusive - offset);
        }

        // Uniformly distributed unit quaternion.
        public static Quaternion rotation
        {
            get
            {
                double u1 = value, u2 = value * Math.PI * 2.0, u3 = value * Math.PI * 2.0;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return Quaternion.Normalize(new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)),
                    (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3))));
            }
        }
    }
}
