/*
 * Creates one toggle per allowed value of the exercise parameter named by ParamToPopulate and
 * keeps their states in step with the editor service. Construct stores the dependencies and calls
 * Init, which subscribes to template-load, new-exercise and conversion events and builds the
 * toggles through FillParamValues. A template load turns on the toggles whose values the exercise
 * holds. A new exercise clears them and applies the default option, and a conversion applies the
 * default only when nothing is selected. HandleSelectedExerciseParameter writes a chosen value to
 * the service and raises OnToggleValueChanged and OnSelectedEvent.
 */
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class ToggleGroupController : MonoBehaviour
    {
        /// <summary>
        /// destination panel for generated toggle items
        /// </summary>
        public GameObject ChildPanel = null;

        /// <summary>
        /// ToggleItem prefab
        /// </summary>
        public Toggle ToggleItem = null;

        public ToggleGroup ToggleGroup = null;

        /// <summary>
        /// Key of the exercise parameter this group edits; Awake asserts it is non-empty.
        /// </summary>
        public string ParamToPopulate = "";
        /// <summary>
        /// Passed to every AddExerciseParam call from this group.
        /// </summary>
        public bool SharedKey = true;

        [SerializeField]
        ToggleIconDictionary toggleIconDic = null;

        /// <summary>
        /// Index of the option that SetDefaultValue turns on; an out-of-range value falls back to
        /// the first option.
        /// </summary>
        [SerializeField]
        int defaultOptionIndex = 0;
        public TextMeshProUGUI TitleText;

        private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;
        private ILocalizationService _localizationService;
        private IConfiguration _configuration;
        private TMDialogManager _dialogManager;

        private List<Toggle> options = new List<Toggle>();


        public ToggleGroupEvent OnToggleValueChanged;
        public ExerciseParameterEvent OnSelectedEvent;


        public bool forceInit = false;
        /// <summary>
        /// When set, a template load leaves every toggle non-interactive until Refresh re-enables
        /// them.
        /// </summary>
        public bool disableOnLoadExercise = false;

        /// <summary>
        /// Returns the live list, which SummaryPanelController reads to build its summary line.
        /// </summary>
        public List<Toggle> Options
        {
            get {
                return options;
            }
        }

        private void Awake()
        {
            Assert.IsNotNull(ChildPanel, "A ToggleGroupController can not populate the toggle items into a null panel.");
            Assert.IsNotNull(ToggleItem, "Are you trying to populate a null item?");
            Assert.IsFalse(string.IsNullOrEmpty(ParamToPopulate), "Are you trying to populate a null item?");
        }

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tmGlobalService, IConfiguration configuration, ILocalizationService localizationService, TMDialogManager dialogManager)
        {
            _trainingManagerGlobalService = tmGlobalService;
            _configuration = configuration;
            _localizationService = localizationService;
            _dialogManager = dialogManager;

            // Subscriptions and toggle creation happen at injection, so the toggles exist as soon
            // as the dependencies are set.
            Init();
        }

        private void Init()
        {
            _trainingManagerGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
            _trainingManagerGlobalService.OnNewExercise += HandleOnNewExercise;
            _dialogManager.ExerciseConverted += HandleOnConvertExercise;

            FillParamValues();
        }

        private void OnDestroy()
        {
            _trainingManagerGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
            _trainingManagerGlobalService.OnNewExercise -= HandleOnNewExercise;
            _dialogManager.ExerciseConverted -= HandleOnConvertExercise;
        }

        private void HandleOnNewExercise()
        {
            Refresh();
            SetDefaultValue();
        }

        private void HandleOnConvertExercise()
        {
            // After a conversion, the default is applied only when no option is on, so an existing
            // choice is kept.
            bool hasActiveToggle = false;
            foreach (Toggle option in options)
            {
                if (option.isOn)
                {
                    hasActiveToggle = true;
                    break;
                }
            }

            if(!hasActiveToggle)
                SetDefaultValue();
        }

        private void HandleOnLoadExerciseTemplateSuccess()
        {
            for (int i = 0; i < ChildPanel.transform.childCount; i++)
            {
                Toggle child = ChildPanel.transform.GetChild(i).GetComponent<Toggle>();

                string childName = child.name;

                // FillParamValues named each toggle after its parameter value. A toggle is on when
                // the exercise's matching parameter lists its name, and each such value is
                // re-added to the service.
                Param param = _trainingManagerGlobalService.Exercise.Parameters.FirstOrDefault(x => x.key == ParamToPopulate && x.values.Contains(child.name));

                if (param != null)
                {
                    child.isOn = true;
                    _trainingManagerGlobalService.AddExerciseParam(ParamToPopulate, child.name, SharedKey);
                }
                else
                    child.isOn = false;

                if (disableOnLoadExercise)
                    child.interactable = false; ;
            }
        }

        public void Refresh()
        {
            // Unlocks and clears every toggle under ChildPanel, undoing a load made with
            // disableOnLoadExercise.
            for (int i = 0; i < ChildPanel.transform.childCount; i++)
            {
                Toggle child = ChildPanel.transform.GetChild(i).GetComponent<Toggle>();
                child.interactable = true;
                child.isOn = false;
            }
        }

        private void SetDefaultValue()
        {
            // Nothing is selected when the service has no values for the parameter.
            if (_trainingManagerGlobalService.GetParamValues(ParamToPopulate) != null)
            {
                if (ObjectUtil.IsNotNull(options) && options.Count > 0)
                {
                    int childIndex = 0;

                    // With three options and defaultOptionIndex 5, options[0] is turned on and
                    // childIndex stays 0, so the name sent matches the toggle that was turned on.
                    if (options.Count > defaultOptionIndex)
                    {
                        options[defaultOptionIndex].isOn = true;
                        childIndex = defaultOptionIndex;
                    }
                    else
                    {
                        // Reached only with at least one option, as the outer check excludes an
                        // empty list.
                        options[0].isOn = true;
                    }
                    _trainingManagerGlobalService.AddExerciseParam(ParamToPopulate, options[childIndex].name, SharedKey);
                }
            }
        }

        /// <summary>
        /// Fill the ToggleItems with available parameter values
        /// </summary>
        private void FillParamValues()
        {
            options.Clear();
            int idx = 0;

            // Without values, the whole group deactivates itself and creates no toggles.
            string[] values = _trainingManagerGlobalService.GetParamValues(ParamToPopulate);

            if (values != null)
            {
                foreach (string value in values)
                {
                    // The value's metadata supplies its localized title key and its icon key.
                    TellaDor.Configuration.ExerciseParamValue paramValue = _configuration.OriginalSimParametersDB.GetParamByID(ParamToPopulate).GetValue(value);

                    Toggle toggleInstance = GameObject.Instantiate(ToggleItem, ChildPanel.transform);
                    toggleInstance.isOn = false;
                    // The value becomes the toggle's name; load matching and SetDefaultValue rely
                    // on this.
                    toggleInstance.name = value;
                    // Sharing the ToggleGroup lets Unity's ToggleGroup keep the options exclusive
                    // according to its settings.
                    toggleInstance.group = ToggleGroup;

                    options.Add(toggleInstance);

                    ExerciseToggle exToggle = toggleInstance.GetComponent<ExerciseToggle>();

                    // The back-reference and value name tie the ExerciseToggle to this group and
                    // its value.
                    exToggle.ToggleGroupController = this;
                    exToggle.ParamName = value;

                    TextMeshProUGUI toggleText = toggleInstance.GetComponentInChildren<TextMeshProUGUI>();
                    toggleText.text = _localizationService.Get(paramValue.Title);

                    SetToggleIcon(exToggle.Icon, paramValue.Value);

                    idx++;
                }
            }
            else
                gameObject.SetActive(false);
        }

        private void SetToggleIcon(Image toggleIcon, string icon)
        {
            // The sprite is left as in the prefab when the icon key is empty or not in
            // toggleIconDic.
            if(!string.IsNullOrEmpty(icon) && toggleIconDic.ContainsKey(icon))
                toggleIcon.sprite = toggleIconDic[icon];
        }

        public void HandleSelectedExerciseParameter(string paramName, bool selected)
        {
            if (string.IsNullOrEmpty(ParamToPopulate) || string.IsNullOrEmpty(paramName)) return;

            // The value is sent whether the toggle was selected or cleared. Listeners such as the
            // summary panel are notified before the selection event.
            _trainingManagerGlobalService.AddExerciseParam(ParamToPopulate, paramName, SharedKey);

            OnToggleValueChanged?.Invoke(this);

            if (selected)
            {
                // Only a selection fires OnSelectedEvent, with the value's metadata and true.
                TellaDor.Configuration.ExerciseParamValue paramValue = _configuration.OriginalSimParametersDB.GetParamByID(ParamToPopulate).GetValue(paramName);
                OnSelectedEvent.Invoke(paramValue, true);
            }
        }

        public int CountActiveToggles()
        {
            int count = 0;
            foreach (Toggle option in options)
            {
                if (option.isOn)
                    count++;
            }

            return count;
        }
    }
}
