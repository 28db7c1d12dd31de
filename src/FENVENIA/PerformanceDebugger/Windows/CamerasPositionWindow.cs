/*
 * Debug window for adjusting scene cameras at runtime. It lists a snapshot of the enabled cameras
 * with a foldout for each, exposing field of view, local position and rotation for live editing.
 * It can also hand a camera to the CamerasPositionHelperWindow it creates at start for CSV export,
 * and that helper panel is drawn beside this window on every GUI pass.
 */
using UnityEngine;
using Camera = UnityEngine.Camera;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class CamerasPositionWindow : BaseWindow
    {
        private Vector2 size = new Vector2(400, 250);
        private Vector2 scrollPosition = Vector2.zero;
        private Camera[] allCameras;
        /// <summary>
        /// Parallel to allCameras by index; both are replaced together in ReloadCameras, so their
        /// lengths always match.
        /// </summary>
        private bool[] camerasFoldouts;
        private CamerasPositionHelperWindow helperWindow;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            helperWindow = gameObject.AddComponent<CamerasPositionHelperWindow>();
            ReloadCameras();
        }

        protected override void DoOnGUI()
        {
            // The helper gets a window id offset by 200 so that it differs from this window's id.
            helperWindow.Show(windowPosition, windowIndex + 200);
        }

        protected override void PrintWindow()
        {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);

            for (var i = 0; i < allCameras.Length; i++)
            {
                // Cameras destroyed since the last reload are skipped until the list is reloaded.
                if (allCameras[i] != null) PrintCamera(i);
            }

            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Reload Cameras")) ReloadCameras();

            GUILayout.EndHorizontal();
        }

        private void PrintCamera(int index)
        {
            GUILayout.BeginHorizontal();

            if (GUILayout.Button(camerasFoldouts[index] ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize)))
                camerasFoldouts[index] = !camerasFoldouts[index];
            GUILayout.Label(BuildCameraName(index));

            if (GUILayout.Button("Use to Export")) helperWindow.AddCamera(allCameras[index]);
            
            GUILayout.EndHorizontal();

            // The header row is always drawn; the editable fields appear only while the foldout is
            // open.
            if (!camerasFoldouts[index]) return;

            GUILayout.BeginHorizontal();
            GUILayout.Label($"Display: {allCameras[index].targetDisplay}");
            GUILayout.EndHorizontal();

            allCameras[index].fieldOfView = PrintFloat("Field of View", allCameras[index].fieldOfView, 0.5f, true);
            allCameras[index].transform.localPosition =
                PrintVector3("Position", allCameras[index].transform.localPosition, 0.1f);
            // Rotation is edited as Euler angles and turned back into a quaternion on every draw.
            allCameras[index].transform.localRotation =
                Quaternion.Euler(PrintVector3("Rotation", allCameras[index].transform.localEulerAngles, 0.5f));
        }

        private void ReloadCameras()
        {
            // Camera.allCameras holds only the cameras enabled at this moment, and all foldouts
            // start closed again.
            allCameras = Camera.allCameras;
            camerasFoldouts = new bool[allCameras.Length];
        }

        private string BuildCameraName(int index)
        {
            var parent = allCameras[index].gameObject.transform.parent;
            // For example, a camera Cam under Rig on display 1 gives Rig.Cam.D1; without a parent
            // the name starts with a dot.
            return
                $"{(parent != null ? parent.name : string.Empty)}.{allCameras[index].name}.D{allCameras[index].targetDisplay}";
        }

        private void OnDestroy()
        {
            allCameras = null;
            camerasFoldouts = null;
        }
    }
}
