/*
 * Shows a teaching plan confirmation panel with the course name, the current exercise's name and
 * description, and optionally a list of training goals. Services arrive by injection, and
 * InitializeComponent keeps the typed descriptor. ShowComponent fills the texts from the screen
 * data, builds or hides the goals block depending on the training manager's ShowGoalsAtStart
 * option, then selects accept, cancel or the component itself.
 */
using System;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_TeachingPlanConfirm : AbstractHComponent
    {
        private IConfiguration _configuration;
        private IContextService _contextService;
        private Services.TrainingManager.ITrainingManagerGlobalService _trainingManagerGlobalService;
        private ParamDB _paramDB;

        protected HDES_TeachingPlanConfirm _teachingPlanDescriptor;
        
        
        
        [Inject]
        private void PostInject(IConfiguration configuration,
            IContextService contextService, 
            Services.TrainingManager.ITrainingManagerGlobalService trainingManagerGlobalService)
        {
            _configuration = configuration;
            _contextService = contextService;
            _trainingManagerGlobalService = trainingManagerGlobalService;
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _teachingPlanDescriptor = (HDES_TeachingPlanConfirm) descriptor;
        }

		public override void ShowComponent(object screenData)
        {
            // This is a direct cast: data of another type throws InvalidCastException, while null
            // passes and skips the text fill.
            var data = (HUDTeachingPlanScreenData)screenData;
            if (ObjectUtil.IsNotNull(data))
            {
                _teachingPlanDescriptor.courseText.text = data.course.Name;
                // The exercise is the course entry whose ID equals the context variable
                // "ExerciseID". That ID must match one exercise, because Find returns null on no
                // match and Name is read directly.
                _teachingPlanDescriptor.exerciseText.text = data.course.Exercise.ToList().Find(x => x.ID.Equals(_contextService.GetVariableValue<string>("ExerciseID"))).Name;
                _teachingPlanDescriptor.descriptionText.text = data.course.Exercise.ToList().Find(x => x.ID.Equals(_contextService.GetVariableValue<string>("ExerciseID"))).Description;
            }
            if (_trainingManagerGlobalService.GetOptions().ShowGoalsAtStart)
            {
                CreateGoalParameters();
            }
            else
            {
                _teachingPlanDescriptor.goalsInfo.SetActive(false);
            }
            EventSystem.current.SetSelectedGameObject(firtSelectedObject);
        }
		
		private void CreateGoalParameters()
        {
            // Goals from an earlier show are cleared first, so they are not listed twice.
            HUDTools.DestroyChildren(_teachingPlanDescriptor.gridGoals.transform);
            // The option is checked again here, and an empty objective list leaves the grid empty
            // after clearing.
            if (!_trainingManagerGlobalService.GetOptions().ShowGoalsAtStart || _trainingManagerGlobalService.GetObjectives().Count == 0) 
                return;
            
            var goalParams = ConvertToParameter(_trainingManagerGlobalService.GetObjectives().ToArray());
            GameObject infoButtonPrefab = Resources.Load<GameObject>("XMLParamsInfoButton");
            foreach (var goal in goalParams)
            {
                GameObject infoButton = HUDTools.AddChild(_teachingPlanDescriptor.gridGoals.gameObject, infoButtonPrefab);
                HDES_InfoParam buttonComponent = infoButton.GetComponent<HDES_InfoParam>();
                if (buttonComponent != null)
                {
                    // Goal titles are localized by key, and the value is the repetitions text
                    // produced by ConvertToParameter.
                    buttonComponent.m_Title.text = Localization.Get(goal.key);
                    if (ObjectUtil.IsNotNull(goal.value))
                        buttonComponent.SetParamValue(goal.value);
                }
            }
        }
        
        private Param[] ConvertToParameter(TrainingManager.TMGoal[] tMGoal)
        {
            var param = new Param[tMGoal.Length];
            for (var i = 0; i < tMGoal.Length; i++)
                param[i] = new Param(tMGoal[i].Alias, tMGoal[i].Repetitions.ToString());
            return param;
        }

        public GameObject firtSelectedObject
        {
            get
            {
                if (_teachingPlanDescriptor.acceptSelectable != null)
                    return _teachingPlanDescriptor.acceptSelectable.gameObject.gameObject;

                return _teachingPlanDescriptor.cancelSelectable != null ? _teachingPlanDescriptor.cancelSelectable.gameObject : gameObject;
            }
        }
    }
}
