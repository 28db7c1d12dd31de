/*
 * Builds a read-only summary of the exercise being edited. Awake decides which toggle groups
 * apply, keeping those whose parameter exists in the first product template. OnEnable rebuilds
 * everything: the copied title and description, the time limit, one rich-text line per kept toggle
 * group and one for the advanced configuration, and one instantiated row per goal and per
 * infraction. While the panel exists, events from the toggle groups, the advanced group and the
 * goal and infraction controllers keep those lines and rows current. Rows are tracked in
 * dictionaries keyed by the source GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor;
using Rewired.Demos;
using TMPro;
using System.Collections.Generic;
using TellaDor.Configuration;
using Zenject;
using Leap.Unity;
using System.Linq;
using System;
using TellaDor.Services.TrainingManager;
using TellaDor.Services;

namespace TrainingManager.UI
{
    public class SummaryPanelController : MonoBehaviour
    {
        #region Global Parameters
        [SerializeField]
        [Header("Global Parameters")]
        TextMeshProUGUI summaryTitleText = null;
        [SerializeField]
        TextMeshProUGUI summaryDescriptionText = null;
        [SerializeField]
        TextMeshProUGUI summaryTimerText = null;

        [SerializeField]
        TextMeshProUGUI titleText = null;
        [SerializeField]
        TextMeshProUGUI descriptionText = null;

        #endregion

        #region Toggle Group Config

        /// <summary>
        /// Maps each toggle group to the summary text line that shows its selections.
        /// </summary>
        [Serializable]
        public class ToggleSummaryDictionary : SerializableDictionary<ToggleGroupController, TextMeshProUGUI> { }
        
        [SerializeField]
        [Header ("Toggle Group Controllers")]
        ToggleSummaryDictionary ToggleGroupDict = null;

        #endregion

        #region Advanced Config
        [SerializeField]
        [Header ("Advanced Configuration")]
        TextMeshProUGUI advancedConfigText = null;
        [SerializeField]
        AdvancedVehicleConfig advancedConfigGroup = null;
        #endregion

        #region Goals Config
        [SerializeField]
        [Header("Goals")]
        GameObject goalSummaryPrefab = null;
        [SerializeField]
        GameObject goalsParent = null;
        [SerializeField]
        GoalsConfigController goalsController = null;
        /// <summary>
        /// Maps each goal GameObject from GoalsConfigController to its summary row. It persists
        /// across disable and enable, so LoadGoals updates existing rows instead of duplicating
        /// them.
        /// </summary>
        Dictionary<GameObject, GameObject> goalDict = new Dictionary<GameObject, GameObject>();

        #endregion

        #region Infractions Config
        [SerializeField]
        [Header("Infractions")]
        GameObject infractionSummaryPrefab = null;
        [SerializeField]
        GameObject infractionsParent = null;
        [SerializeField]
        InfractionsConfigController infractionsController = null;
        /// <summary>
        /// The same mapping for infractions and their summary rows.
        /// </summary>
        Dictionary<GameObject, GameObject> infractionDict = new Dictionary<GameObject, GameObject>();

        #endregion

        /// <summary>
        /// The subset of ToggleGroupDict whose parameter exists in the product's first exercise
        /// template, filled once in Awake.
        /// </summary>
        ToggleSummaryDictionary activeParameters = new ToggleSummaryDictionary();
        TrainingManagerEditorGlobalService tmGlobalService;

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tgc)
        {
            tmGlobalService = tgc as TrainingManagerEditorGlobalService;
            goalsController.GoalEdited += OnGoalEdited;
            goalsController.GoalDeleted += OnGoalDeleted;
            infractionsController.InfractionEdited += OnInfractionEdited;
            infractionsController.InfractionDeleted += OnInfractionDeleted;
            // Changes in the advanced configuration rewrite its summary line at once.
            advancedConfigGroup.OnToggleValueChanged.AddListener(RefreshAdvancedConfig);
        }

        private void Awake()
        {
            FilterToggleGroupParams();
            FilterAdvancedConfigParameters();
        }

        private void OnEnable()
        {
            RefreshGlobalParameters();
            RefreshAdvancedConfig(advancedConfigGroup);
            RefreshToggleGroups();
            LoadGoals();
            LoadInfractions();
        }

        private void OnDestroy()
        {
            goalsController.GoalEdited -= OnGoalEdited;
            goalsController.GoalDeleted -= OnGoalDeleted;
            infractionsController.InfractionEdited -= OnInfractionEdited;
            infractionsController.InfractionDeleted -= OnInfractionDeleted;
        }

        private void FilterToggleGroupParams()
        {
            // Only the template of the first ProductExercises entry decides which toggle groups
            // are summarized.
            Param[] configParams = tmGlobalService.Configuration.ExerciseTemplatesDB[tmGlobalService.Configuration.ProductExercises[0]].Parameters;

            foreach (KeyValuePair<ToggleGroupController, TextMeshProUGUI> entry in ToggleGroupDict)
            {
                bool keyFound = false;
                foreach (Param param in configParams)
                {
                    // Keys are compared case-sensitively, and the loop keeps scanning after a
                    // match.
                    if (param.key == entry.Key.ParamToPopulate)
                        keyFound = true;
                }

                if (keyFound)
                {
                    // Kept groups refresh their summary line whenever their selection changes.
                    // Groups without a matching key just have their line hidden.
                    entry.Key.OnToggleValueChanged.AddListener(RefreshToggleGroup);
                    activeParameters.Add(entry.Key, entry.Value);
                }
                else
                {
                    entry.Value.gameObject.SetActive(false);
                }
            }
        }

        private void FilterAdvancedConfigParameters()
        {
            // Checked once, in Awake: if the advanced group is inactive or disabled then, its
            // summary line is hidden.
            if (!advancedConfigGroup.isActiveAndEnabled)
                advancedConfigText.gameObject.SetActive(false);
        }

        #region Refresh Parameters
        public void RefreshGlobalParameters()
        {
            // The title and description are copied from the labels set in the inspector, not read
            // from the service.
            summaryTitleText.text = titleText.text;
            summaryDescriptionText.text = descriptionText.text;

            // An ExerciseTime of zero selects the no-limit text. Otherwise the value divided by 60
            // is followed by a unit word, so 600 shows as 10 plus that word.
            bool noTimeLimit = tmGlobalService.Exercise.ExerciseTime == 0;
            string userTimer = tmGlobalService.Localization.Get("locution_1941");
            string systemTimer =( tmGlobalService.Exercise.ExerciseTime / 60).ToString() + " " + tmGlobalService.Localization.Get("locution_1579");
            summaryTimerText.text = noTimeLimit ? userTimer : systemTimer;
        }

        private void RefreshToggleGroups()
        {
            foreach (KeyValuePair<ToggleGroupController, TextMeshProUGUI> entry in activeParameters)
            {
                RefreshToggleGroup(entry.Key);
            }
        }

        private void RefreshToggleGroup(ToggleGroupController toggleGroup)
        {
            List<Toggle> options = toggleGroup.Options;
            string text = string.Empty;

            // Builds one rich-text line with two colour tags: the title in upper case, then the
            // selections. A "Weather" group with Rain and Fog on gives WEATHER: Rain, Fog.
            text += "<color=#007DBA>" + toggleGroup.TitleText.text.ToUpper() + ": ";
            text += "<color=#424242>" + SelectedOptionsToString(options.ToArray());

            // Only groups kept by FilterToggleGroupParams are in activeParameters, and only they
            // get this listener, so the lookup always finds its entry.
            activeParameters[toggleGroup].text = text;
        }

        public void RefreshAdvancedConfig(AdvancedVehicleConfig advancedConfig)
        {
            // The options are all Toggles found under the advanced group's ChildPanel, not a
            // stored list.
            Toggle[] optionsArray = advancedConfig.ChildPanel.GetComponentsInChildren<Toggle>();
            string text = string.Empty;

            text += "<color=#007DBA>" + advancedConfig.TitleText.text.ToUpper() + ": ";
            text += "<color=#424242>" + SelectedOptionsToString(optionsArray);

            advancedConfigText.text = text;
        }

        private string SelectedOptionsToString(Toggle[] options)
        {
            // Selected toggles are collected first, so the last selected one gets the full stop
            // rather than the last toggle overall. No selection gives an empty string. Each
            // selected toggle needs an ExerciseToggle component for its label.
            List<Toggle> activeOptions = new List<Toggle>();
            foreach (Toggle option in options)
            {
                if (option.isOn)
                    activeOptions.Add(option);
            }

            string title = string.Empty;
            for (int i = 0; i < activeOptions.Count; i++)
            {
                if (activeOptions[i].isOn)
                {
                    ExerciseToggle exerciseToggle = activeOptions[i].GetComponent<ExerciseToggle>();
                    title += exerciseToggle.Label.text;
                    if (i == activeOptions.Count - 1)
                        title += ".";
                    else title += ", ";
                }
            }

            return title;
        }
        #endregion

        #region Goals
        private void OnGoalEdited(GameObject goal)
        {
            GoalConfController goalController = goal.GetComponent<GoalConfController>();

            if (!goalDict.ContainsKey(goal))
            {
                // A goal seen for the first time gets a new summary row. Texts are copied only
                // when both the row and the goal have their controllers.
                GameObject summaryInstance = Instantiate(goalSummaryPrefab, goalsParent.transform);
                GoalSummaryController summaryController = summaryInstance.GetComponent<GoalSummaryController>();

                if (ObjectUtil.IsNotNull(summaryController) && ObjectUtil.IsNotNull(goalController))
                {
                    summaryController.Title.text = goalController.Title.text;
                    summaryController.Repetitions.text = goalController.Repetitions.text;
                }
                goalDict.Add(goal, summaryInstance);

                // The container above goalsParent is shown when the first row appears;
                // OnGoalDeleted hides it again when the last row is removed.
                if (goalDict.Count == 1)
                    goalsParent.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                // Known goals just have their title and repetitions refreshed in place.
                GoalSummaryController controller = goalDict[goal].GetComponent<GoalSummaryController>();
                controller.Title.text = goalController.Title.text;
                controller.Repetitions.text = goalController.Repetitions.text;
            }
        }

        private void OnGoalDeleted(GameObject goal)
        {
            // Deletes for goals that never got a row are ignored.
            if (goalDict.ContainsKey(goal))
            {
                Destroy(goalDict[goal]);
                goalDict.Remove(goal);

                if (goalDict.Count == 0)
                    goalsParent.transform.parent.gameObject.SetActive(false);
            }
        }

        private void LoadGoals()
        {
            List<GameObject> goalObjects = goalsController.GoalList;

            foreach (GameObject goal in goalObjects)
            {
                // Replays every current goal through OnGoalEdited, which creates missing rows and
                // refreshes existing ones.
                OnGoalEdited(goal);
            }
        }
#endregion

        #region Infractions
        private void OnInfractionDeleted(GameObject infraction)
        {
            // Unknown infractions are ignored, and removing the last row hides the infractions
            // container.
            if (!infractionDict.ContainsKey(infraction))
                return;

            Destroy(infractionDict[infraction]);
            infractionDict.Remove(infraction);

            if (infractionDict.Count == 0)
                infractionsParent.transform.parent.gameObject.SetActive(false);
        }

        private void OnInfractionEdited(GameObject infraction)
        {
            InfractionConfController infractionController = infraction.GetComponent<InfractionConfController>();

            if (!infractionDict.ContainsKey(infraction))
            {
                GameObject summaryInstance = Instantiate(infractionSummaryPrefab, infractionsParent.transform);
                // Infraction rows reuse GoalSummaryController: Title gets the dropdown's selected
                // option text and Repetitions gets the points.
                GoalSummaryController summaryController = summaryInstance.GetComponent<GoalSummaryController>();

                if (ObjectUtil.IsNotNull(summaryController) && ObjectUtil.IsNotNull(infractionController))
                {
                    TMP_Dropdown infractionDropdown = infractionController.InfractionDropdown;
                    summaryController.Title.text = infractionDropdown.options[infractionDropdown.value].text;
                    summaryController.Repetitions.text = infractionController.Points.text;
                }

                infractionDict.Add(infraction, summaryInstance);

                if (infractionDict.Count == 1)
                    infractionsParent.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                GoalSummaryController controller = infractionDict[infraction].GetComponent<GoalSummaryController>();
                TMP_Dropdown infractionDropdown = infractionController.InfractionDropdown;
                controller.Title.text = infractionDropdown.options[infractionDropdown.value].text;
                controller.Repetitions.text = infractionController.Points.text;
            }
        }

        private void LoadInfractions()
        {
            List<GameObject> infractionObjects = infractionsController.InfractionList;

            foreach (GameObject infraction in infractionObjects)
            {
                // The same replay as LoadGoals, for infractions.
                OnInfractionEdited(infraction);
            }
        }
        #endregion
    }
}
