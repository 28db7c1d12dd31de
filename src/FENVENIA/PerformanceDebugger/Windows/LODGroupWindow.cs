/*
 * Each repaint shows the global LOD bias and maximum LOD level and writes the sliders' values
 * straight back into QualitySettings.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The LOD bias and the highest LOD level used by every LOD group.
    /// </summary>
    public class LODGroupWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 150);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            GUILayout.Label(string.Format("LOD Bias {0:0.00}", QualitySettings.lodBias));
            QualitySettings.lodBias = GUILayout.HorizontalSlider(QualitySettings.lodBias, 0.1f, 5);
            GUILayout.Label("Maximum LOD Level " + QualitySettings.maximumLODLevel);
            // The cast truncates the slider's float, so 3.9 gives level 3.
            QualitySettings.maximumLODLevel = (int) GUILayout.HorizontalSlider(QualitySettings.maximumLODLevel, 0, 7);
        }
    }
}
