using System.Globalization;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Gravity, the fixed time step and the time scale of the physics.
    /// </summary>
    public class PhysicsWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            GUILayout.Label("Gravity: " + Physics.gravity);

            GUILayout.BeginHorizontal();
            GUILayout.Label("Fixed Delta Time: ");
            // Text that does not parse, or a step that is not positive, leaves the step as it is.
            if (float.TryParse(GUILayout.TextField(Time.fixedDeltaTime.ToString(CultureInfo.InvariantCulture)),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out var step) && step > 0)
                Time.fixedDeltaTime = step;
            GUILayout.EndHorizontal();

            GUILayout.Label(string.Format("Time Scale {0:0.00}", Time.timeScale));
            Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0, 2);
        }
    }
}
