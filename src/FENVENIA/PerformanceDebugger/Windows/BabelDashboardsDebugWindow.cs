/*
 * Debug window for a running Babel input connection. It can reload the Babel configuration by name
 * and set a module parameter by numeric index and value, and it shows the outcome of the last
 * action as a text line under the controls. Whether Babel is active is read once when the window
 * starts, so the controls stay hidden if Babel comes up later.
 */
using System;
using System.Reflection;
using Babel;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class BabelDashboardsDebugWindow : BaseWindow
    {
        private bool _babelActive;

        private string _babelConfigDataPath = string.Empty;
        /// <summary>
        /// Text of the last action's outcome; while Babel is inactive it is overwritten with the
        /// not-found message every frame.
        /// </summary>
        public string _result { get; private set; }

        private Vector2 scroll = Vector2.zero;
        private string _paramIndex = string.Empty;
        private string _paramValue = string.Empty;

        protected override Vector2 WindowSize() => new Vector2(500f, 350f);

        protected override void DoStart()
        {
            _babelActive = BabelInput.IsActive();
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            PrintDashBoardsSettings();
            GUILayout.EndScrollView();
        }

        private void PrintDashBoardsSettings()
        {
            GUILayout.BeginVertical();
            GUILayout.Label($"Babel Status: {_babelActive}");

            if (_babelActive)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("Babel Config Name");
                _babelConfigDataPath = GUILayout.TextField(_babelConfigDataPath);
                
                if (GUILayout.Button("Reload Babel Config"))
                {
                    // The reload result replaces any earlier message, so only the latest action is
                    // shown.
                    _result = BabelInput.ReloadBabelConfig(_babelConfigDataPath) 
                        ? "Babel Config Reloaded" 
                        : "Reloading Error";
                }
                
                GUILayout.EndHorizontal();
                GUILayout.Space(10);

                GUILayout.BeginHorizontal();
                GUILayout.Label("Param Index");
                // Both fields cap input at three characters, so a parsed index or value lies
                // between -99 and 999.
                _paramIndex = GUILayout.TextField(_paramIndex, 3);
                GUILayout.Space(5);
                GUILayout.Label("Param Value");
                _paramValue = GUILayout.TextField(_paramValue, 3);

                if (GUILayout.Button("Set Module Parameter"))
                {
                    // Both fields must parse as integers. If either fails, nothing is sent to
                    // Babel and the result reads Wrong Parameters.
                    if (int.TryParse(_paramIndex, out var index)
                        && int.TryParse(_paramValue, out var value))
                    {
                        _result = BabelInput.SetModuleParameter(index, value)
                            ? "parameter modified successfully"
                            : "parameter modification error";
                    }
                    else _result = "Wrong Parameters";
                }
                
                GUILayout.EndHorizontal();
            }
            else
            {
                _result = "Babel Not Found";
            }

            GUILayout.Space(25);
            GUILayout.Label(_result);

            GUILayout.EndVertical();
        }
    }
}
