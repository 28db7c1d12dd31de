/*
 * Debug window over the injected locution service. It tracks whether speech is under way from the
 * service's start and completion events, and offers Stop and Clear buttons.
 */
using TellaDor.Services.Locutions;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Whether a locution is being spoken, with buttons that stop it and clear the queued ones.
    /// </summary>
    public class LocutionWindow : BaseWindow
    {
        [Inject]
        private IGlobalLocutionService locutionService;

        private Vector2 size = new Vector2(250, 120);
        /// <summary>
        /// Set only by the two handlers and false at first, so speech already under way when the
        /// window starts shows Silent until the next event.
        /// </summary>
        private bool speaking;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            locutionService.OnSpeakStarted += OnSpeakStarted;
            locutionService.OnSpeakCompleted += OnSpeakCompleted;
        }

        /// <summary>
        /// Removes the same handlers DoStart added, so the service stops calling into this window
        /// once it ends.
        /// </summary>
        protected override void DoEnd()
        {
            locutionService.OnSpeakStarted -= OnSpeakStarted;
            locutionService.OnSpeakCompleted -= OnSpeakCompleted;
        }

        private void OnSpeakStarted() => speaking = true;
        private void OnSpeakCompleted() => speaking = false;

        protected override void PrintWindow()
        {
            GUILayout.Label(speaking ? "Speaking" : "Silent");

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Stop"))
                locutionService.Stop();
            if (GUILayout.Button("Clear"))
                locutionService.ClearLocutions();
            GUILayout.EndHorizontal();
        }
    }
}
