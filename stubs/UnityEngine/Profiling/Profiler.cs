// Stand-in for UnityEngine.Profiling.Profiler: samples are accepted and not recorded (engine stand-in, not the engine's code).
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
        public static long GetTotalAllocatedMemoryLong() => System.GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => System.GC.GetGCMemoryInfo().HeapSizeBytes;
        public static long GetMonoUsedSizeLong() => System.GC.GetTotalMemory(false);
    }
}
