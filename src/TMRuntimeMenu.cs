using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using TrainingManager.UI;
using UnityEngine;
using Zenject;

/// <summary>
/// The editor's main menu. While a develop panel (a script editor) or an item's script panel is
/// open, clicks on the scene are left alone and the camera's input maps are off.
/// </summary>
public class TMRuntimeMenu : MonoBehaviour
{
    [SerializeField] private GameObject objectsPanel;
    [SerializeField] private List<GameObject> developPanels = new List<GameObject>();
    [SerializeField] private GlobalExerciseParamsController generalParams;
    [SerializeField] private GoalsConfigController goalsConfig;
    [SerializeField] private InfractionsConfigController infractionsConfig;
    [Inject] private IInputMapService inputMapService;
    [Inject] private ITrainingManagerEditorGlobalService tmGlobalService;

    /// <summary>
    /// An item's script panel is open.
    /// </summary>
    public bool ItemPanelOpen { get; set; }

    public bool IsAnyDevelopPanelOpen() => ItemPanelOpen || developPanels.Any(p => p.activeSelf);

    public void ShowObjectsPanel(bool show) => objectsPanel.SetActive(show);

    /// <summary>
    /// The menu's save: refused, with the required fields' popup, while the title or the
    /// description is empty; else the wizard's goal rows (title, repetitions) and infraction rows
    /// (the infraction chosen, its points) go into the exercise, which is written with its
    /// locutions.
    /// </summary>
    public bool SaveExercise()
    {
        if (!generalParams.CheckRequiredFields()) return false;
        var exercise = tmGlobalService.Exercise.TrainingManagerExercise;
        foreach (var goal in goalsConfig.GoalList.Select(row => row.GetComponent<GoalConfController>()))
            exercise.AddGoal(new TMGoal(goal.Title.text, int.Parse(goal.Repetitions.text)));
        foreach (var infraction in infractionsConfig.InfractionList.Select(row => row.GetComponent<InfractionConfController>()))
        {
            var id = System.Enum.Parse<InfractionId>(infraction.InfractionDropdown.options[infraction.InfractionDropdown.value].text);
            exercise.AddInfraction(new TMInfraction(((int)id).ToString(), int.Parse(infraction.Points.text)));
        }
        ((TrainingManagerEditorGlobalService)tmGlobalService).SaveExercise();
        return true;
    }

    /// <summary>
    /// The keyboard and mouse maps are on only while no develop panel is open.
    /// </summary>
    public void SetInputMaps()
    {
        bool inputEnabled = !IsAnyDevelopPanelOpen();
        inputMapService.SetKeyboardMapEnabled(inputEnabled);
        inputMapService.SetMouseMapEnabled(inputEnabled);
    }
}
