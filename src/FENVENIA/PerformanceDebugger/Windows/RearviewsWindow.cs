using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The rear-view mirrors of the scene: their order, configuration and whether they are ready,
    /// each mirror's surface switched on or off.
    /// </summary>
    public class RearviewsWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(300, 250);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            foreach (var rearview in FindObjectsOfType<RearviewDescriptor>())
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Format("{0} {1} ({2})", rearview.IdOrder, rearview.IdConfig, rearview.IsReady ? "ready" : "not ready"));
                if (rearview.rearviewRenderer != null)
                    rearview.rearviewRenderer.enabled = GUILayout.Toggle(rearview.rearviewRenderer.enabled, "");
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }
    }
}
