/*
 * Draws one Show button and one Hide button for each SpecialScreenID value and forwards clicks to
 * the injected ISpecialScreenService. The rows come from Enum.GetValues, so a new enum value gets
 * its buttons with no change here.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class SpecialScreenWindow : BaseWindow
    {
        [Inject]
        private ISpecialScreenService specialScreens;
        
        protected override Vector2 WindowSize() => new Vector2(300, 400);

        protected override void PrintWindow()
        {
            foreach (SpecialScreenID id in Enum.GetValues(typeof(SpecialScreenID)))
            {
                GUILayout.BeginHorizontal();
                
                if (GUILayout.Button($"Show {id}"))
                    specialScreens.ShowScreen(id, 400,400,400,400);
                
                if (GUILayout.Button($"Hide {id}"))
                    specialScreens.HideScreen(id);
                
                GUILayout.EndHorizontal();
            }
        }
    }
}
