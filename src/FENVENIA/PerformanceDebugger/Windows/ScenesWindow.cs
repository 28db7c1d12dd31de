/*
 * Lists the name of every scene currently loaded through SceneManager. The list is read again on
 * each repaint, so scenes loaded or unloaded additively appear and disappear at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class ScenesWindow : BaseWindow
    {
        private Vector2 scroll = new Vector2(250, 162);
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            GUILayout.BeginVertical();
            GUILayout.Label("Scenes loaded:");

            // sceneCount is read once per repaint and bounds the indexes passed to GetSceneAt,
            // from 0 to sceneCount - 1.
            var sceneCount = SceneManager.sceneCount;
            for (var i = 0; i < sceneCount; i++)
            {
                GUILayout.Label("-> " + SceneManager.GetSceneAt(i).name);
            }

            GUILayout.EndVertical();

            GUILayout.EndScrollView();
        }
    }
}
