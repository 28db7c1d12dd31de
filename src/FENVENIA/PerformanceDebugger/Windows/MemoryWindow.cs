using UnityEngine;
using UnityEngine.Profiling;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Allocated and reserved memory, read fresh every repaint, with a button that runs the
    /// garbage collector.
    /// </summary>
    public class MemoryWindow : BaseWindow
    {
        private const float MB = 1024f * 1024f;
        private Vector2 size = new Vector2(250, 130);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            GUILayout.Label(string.Format("Allocated: {0:0.0} MB", Profiler.GetTotalAllocatedMemoryLong() / MB));
            GUILayout.Label(string.Format("Reserved: {0:0.0} MB", Profiler.GetTotalReservedMemoryLong() / MB));
            GUILayout.Label(string.Format("Mono Used: {0:0.0} MB", Profiler.GetMonoUsedSizeLong() / MB));

            if (GUILayout.Button("Collect Garbage"))
                System.GC.Collect();
        }
    }
}
