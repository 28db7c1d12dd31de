/*
 * Side panel that collects one camera per display and exports their field of view, local position
 * and local rotation to a CSV file in the project's Temp folder. Cameras are added from outside
 * through AddCamera, and the panel is drawn by calling Show on each GUI pass with the parent
 * window's rectangle.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class CamerasPositionHelperWindow : MonoBehaviour
    {
        private Rect windowPosition;
        private Vector2 scrollPosition;
        private float xSize = 200;
        private string feedbackText = "";
        /// <summary>
        /// Keyed by target display, so adding a second camera for the same display replaces the
        /// first.
        /// </summary>
        private Dictionary<int, Camera> cameras = new Dictionary<int, Camera>();

        public void AddCamera(Camera camera)
        {
            cameras[camera.targetDisplay] = camera;
            feedbackText = "Modified, should export!";
        }

        public void Show(Rect parentRect, int windowIndex)
        {
            // Placed flush against the parent's right edge, with the same top and height and a
            // width of 200. The position is recomputed on every call, so the panel follows the
            // parent.
            windowPosition = new Rect(parentRect.x + parentRect.width, parentRect.y, xSize, parentRect.height);

            windowPosition = GUI.Window(windowIndex, windowPosition, PrintWindow, "Cameras to Export");
        }

        private void PrintWindow(int id)
        {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);

            foreach (var camera in cameras.Values)
            {
                if (camera == null) continue;
                GUILayout.Label($"Display{camera.targetDisplay} - {camera.name}");
            }

            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            GUILayout.Label(feedbackText);
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            if(GUILayout.Button("Export")) Export();
            GUILayout.EndHorizontal();
        }

        private void Export()
        {
            var number = 0;
            var name = Application.dataPath + "/../Temp/CamerasConfig";
            while (File.Exists((name + number).AddExtension("csv"))) number++;

            name = (name + number).AddExtension("csv");

            using (TextWriter tw = new StreamWriter(name))
            {
                foreach (var key in cameras.Keys)
                {
                    // Entries whose camera has been destroyed since being added are skipped rather
                    // than written.
                    if (cameras[key] == null) continue;
                    var camPos = cameras[key].transform.localPosition;
                    var camRot = cameras[key].transform.localEulerAngles;
                    // Writes one semicolon-separated line per display: the display index, the
                    // field of view, position x, y and z, then Euler rotation x, y and z, all
                    // local to the parent.
                    tw.WriteLine($"{key};{cameras[key].fieldOfView};{camPos.x};{camPos.y};{camPos.z};{camRot.x};{camRot.y};{camRot.z}");
                }
            }

            feedbackText = $"CamerasConfig{number} Exported";
        }

        private void OnDestroy()
        {
            cameras.Clear();
            cameras = null;
        }
    }
}
