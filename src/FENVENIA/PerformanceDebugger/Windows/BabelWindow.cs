/*
 * Debug window for inspecting Babel input signals. It lists all signals as buttons, lets one be
 * selected, and shows that signal's current axis and button value, polled on every draw. It also
 * shows whether Babel is active and offers buttons to initialize or close it.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class BabelWindow : BaseWindow
    {
        private List<BabelSignal> allSignals = new List<BabelSignal>();
        private Vector2 scroll = Vector2.zero;
        private BabelSignal currentSignal = null;

        protected override Vector2 WindowSize() => new Vector2(250, 400);

        protected override void DoStart()
        {
            allSignals.Clear();
            // The signal list is fetched once at start; signals that appear later are not picked
            // up.
            allSignals = BabelSignal.GetAllSignals();
        }

        protected override void PrintWindow()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Babel Status: {BabelInput.IsActive()}");
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Init Babel")) BabelInput.InitializeBabel();
            if (GUILayout.Button("Close Babel")) BabelInput.CloseBabel();
            GUILayout.EndHorizontal();

            scroll = GUILayout.BeginScrollView(scroll);
            foreach (var signal in allSignals)
            {
                // Clicking a name only changes the selection; the readouts below query Babel for
                // it on each draw.
                if (GUILayout.Button(signal.Name))
                    currentSignal = signal;
            }

            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.BeginVertical();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label(currentSignal?.Name ?? "");
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Axis: {Axis()}");
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Button: {Button()}");
            GUILayout.EndHorizontal();
            
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Returns 0 while no signal is selected, so the readout shows a neutral value instead of
        /// querying Babel.
        /// </summary>
        private float Axis()
        {
            if (currentSignal != null)
                return BabelInput.GetAxisValue(currentSignal);
            else return 0;
        }
        
        /// <summary>
        /// Works like Axis for the button state, returning false when nothing is selected.
        /// </summary>
        private bool Button()
        {
            if (currentSignal != null)
                return BabelInput.GetButtonValue(currentSignal);
            else return false;
        }
    }
}
