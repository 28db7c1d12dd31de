/*
 * Shows the training manager's parsing-error text in a scroll view whenever the optional scene
 * service is bound.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;


namespace FENVENIA.PerformanceDebugger.Windows
{
    public class TrainingManagerDebugWindow : BaseWindow
    {
        protected override Vector2 WindowSize() => new Vector2(550, 400);

        private Vector2 scroll = Vector2.zero;

        /// <summary>
        /// InjectOptional leaves this field null in scenes without the service, and PrintWindow
        /// then draws nothing.
        /// </summary>
        [InjectOptional]
        protected ITrainingManagerSceneService tmService;

        protected override void PrintWindow()
        {
            if (tmService == null)
                return;

            scroll = GUILayout.BeginScrollView(scroll);

            PrintParsingErrors();

            GUILayout.EndScrollView();
        }

        private void PrintParsingErrors()
        {
            GUILayout.Label(tmService.ParsingErrors);
        }
    }
}
