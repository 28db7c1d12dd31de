using Assets.configuration.scenes.Scripts;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The global shader variables (artificial light, rain, ice, snow, oil, cracks), applied with
    /// Apply and rolled back with Default.
    /// </summary>
    public class GlobalShaderVariablesWindow : BaseWindow
    {
        private Vector2 size = new Vector2(300, 300);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            GlobalShaderVariables.DefaultValues();
        }

        protected override void PrintWindow()
        {
            GlobalShaderVariables.DrawVariables(windowPosition);

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Apply"))
                GlobalShaderVariables.UpdateValues();
            if (GUILayout.Button("Default"))
            {
                GlobalShaderVariables.SetDefaultValues();
                GlobalShaderVariables.UpdateValues();
            }
            GUILayout.EndHorizontal();
        }
    }
}
