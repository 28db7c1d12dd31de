/*
 * Lists up to ten training objectives, with each slot showing the localized goal name and its
 * current value against its goal value. If the global service reports no objectives, the component
 * destroys itself at initialization. ShowComponent fills the slots and hides the unused ones.
 * After that, Update keeps the values current while objectives are displayed and toggles the panel
 * whenever the display-objectives flag changes.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;
using UnityEngine.UI;
using Services = TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Description: It show the objective list
    /// Composition: GoalElement list
    /// </summary>
    public class HCOM_IG_GoalsPanel : AbstractHComponent
    {
        [Inject] private Services.TrainingManager.ITrainingManagerSceneService _tmSceneService;

        [Inject] private Services.TrainingManager.ITrainingManagerGlobalService _tmGlobalService;

        [Inject] private TellaDor.Services.ILocalizationService _localizationService;
        
        private HDES_IG_GoalsPanel _descriptor;
        private List<TMGoal> _tmGoals;
        
        /// <summary>
        /// The last seen display flag; ShowPanel compares against it so the panel is switched only
        /// when the flag changes.
        /// </summary>
        private bool _currentDisplayObjectives;
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor desc)
        {
            base.InitializeComponent(screen, desc);
            _descriptor = (HDES_IG_GoalsPanel) desc;
            if (_tmGlobalService.GetObjectives().Count == 0)
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
                return;
            }

            if (UnityEngine.Screen.width<UnityEngine.Screen.height)
            {
                _descriptor.goalsBody.constraintCount = 10;
            }
            
        }

        public override void ShowComponent(object screenData)
        {
            // Returns early for a panel deactivated at initialization, which leaves _tmGoals null
            // so Update stays idle as well.
            if (!gameObject.activeSelf)
                return;
                
            _currentDisplayObjectives = _tmGlobalService.GetDisplayObjectives();
            _tmGoals = _tmGlobalService.GetObjectives();
            // Exactly ten slots are walked, so descriptor.goals must hold at least ten entries.
            // With 3 goals, slots 3 to 9 are deactivated.
            for (var i = 0; i < 10; i++)
            {
                if (_tmGoals == null || _tmGoals.Count <= i)
                {
                    _descriptor.goals[i].SetActive(false);
                    continue;
                }
                _descriptor.goals[i].SetGoalName(_localizationService.Get(_tmGoals[i].Alias));
                UpdateGoalValue(i);
            }
        }

        private void Update()
        {
            if (_tmGoals == null)
                return;
            
            // Values refresh only while objectives are displayed; the visibility check runs every
            // frame regardless.
            if (_tmGlobalService.GetDisplayObjectives()) UpdateGoalsValue();
            ShowPanel();
        }

        void ShowPanel()
        {
            if (_currentDisplayObjectives != _tmGlobalService.GetDisplayObjectives())
            {
                _currentDisplayObjectives = _tmGlobalService.GetDisplayObjectives();
                _descriptor.panel.SetActive(_currentDisplayObjectives);
            }
        }

        void UpdateGoalsValue()
        {
            // Iterates goals up to the ten available slots; goals past ten are not updated.
            for (var i = 0; i < _tmGoals.Count && i < 10; ++i)
            {
                UpdateGoalValue(i);
            }
        }

        void UpdateGoalValue(int index)
        {
            // The live objective is fetched from the scene service on every call, so values follow
            // the scene's progress.
            MojoSharp.Context.Objective objective = _tmSceneService.GetObjective(_tmGoals[index]);
            _descriptor.goals[index].SetGoalValue(objective.CurrentValue, objective.GoalValue);
        }
    }
}
