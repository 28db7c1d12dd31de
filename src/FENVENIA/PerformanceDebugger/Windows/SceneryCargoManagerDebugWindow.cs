/*
 * Shows a scrollable, read-only table of the load cycles held by the scene's SceneryCargoManager.
 * Each cycle gets one row with its time, maximum payload, maximum cargo ratio, unloaded cargo and
 * lost cargo. DoStart looks up the manager, and PrintWindow draws nothing if no manager was found.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class SceneryCargoManagerDebugWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        
        private SceneryCargoManager _cargoManager;

        protected override Vector2 WindowSize() => new Vector2(800, 800);

        protected override void DoStart()
        {
            // The lookup happens here rather than on each repaint, and PrintWindow then reads the
            // stored reference every frame.
            _cargoManager = FindObjectOfType<SceneryCargoManager>();
        }

        protected override void PrintWindow()
        {
            if (ObjectUtil.IsNull(_cargoManager))
                return;

            scroll = GUILayout.BeginScrollView(scroll);
            
            PrintLoadCycles();
            
            GUILayout.EndScrollView();
        }

        private void PrintLoadCycles()
        {
            GUILayout.BeginVertical();
            {
                for (var i = 0; i < _cargoManager.LoadCycles.Count; i++)
                {
                    var cycle = _cargoManager.LoadCycles[i];

                    GUILayout.BeginHorizontal();
                    
                    // Rows are numbered by their index in LoadCycles, starting at 0.
                    GUILayout.Label($"Cycle {i} ");
                    
                    GUILayout.Label($"Time {cycle.TimeInSeconds:F1} s ");
                    
                    GUILayout.Label($"MaxCargo {cycle.MaxPayload:F1} Kg ");
                    
                    // The P format multiplies by 100 and adds a percent sign, so a ratio of 0.25
                    // shows as 25.00 with a percent sign (spacing depends on culture).
                    GUILayout.Label($"MaxRatio {cycle.MaxCargoRatio:P} ");
                    
                    GUILayout.Label($"CargoUnloaded {cycle.CargoUnloaded:F1} ");
                    
                    GUILayout.Label($"LostCargo {cycle.LostCargo:F1} ");
                    
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndVertical();
        }
    }
}
