using Rewired;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The first player's axis and button value of an input action typed by its id.
    /// </summary>
    public class RewiredInputDebugWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 120);
        private int actionId;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Action Id: ");
            // Text that is not a number leaves the id as it is.
            if (int.TryParse(GUILayout.TextField(actionId.ToString()), out var id))
                actionId = id;
            GUILayout.EndHorizontal();

            var player = ReInput.players.GetPlayer(0);
            GUILayout.Label(string.Format("Axis: {0:0.00}", player.GetAxis(actionId)));
            GUILayout.Label("Button: " + player.GetButton(actionId));
        }
    }
}
