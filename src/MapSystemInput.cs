/*
 * Toggles the simulation between the instructor and driving input layouts when the control-mode
 * action is pressed, and shows a short popup for the new mode. Input stays off until the global
 * orchestrator reports its services initialized, whether that happened before Init or happens
 * later through its event.
 */
using TellaDor.HUD;
using TellaDor.Input.Actions;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class MapSystemInput : BasicPIInputProxy
{
    [Inject] private IInputMapService inputMapService;
    [Inject] private IGUIService guiService;
    [Inject] private GlobalOrchestratorFromList globalOrchestrator;

    private const string instructorModeLayout = "Instructor";
    private const string menuModeLayout = "Menu";
    private const string drivingModeLayout = "Driving";

    private const string instructorModeLocution = "Locution_1488";
    private const string drivingModeLocution = "Locution_1489";

    private const int actionControlMode = (int)Action.CONTROLMODE;

    /// <summary>
    /// Starts true, so the first accepted press switches to the Driving layout and the second
    /// switches back to Instructor.
    /// </summary>
    bool _isInstructorMode = true;
    private bool _initilizeCompleted;
    
    private System.Action trafficAccident;

    protected override void Init()
    {
        if (globalOrchestrator.AreServiceInitialized)
            InitComplete();
        else
            globalOrchestrator.OnInitializationComplete += InitComplete;
    }

    private void InitComplete()
    {
        _initilizeCompleted = true;
    }

    protected override bool IsReady()
    {
        return _initilizeCompleted;
    }

    protected override void Tick()
    {
        CheckInputAndDo(actionControlMode, ChangeSimulationMode);
    }

    private void ChangeSimulationMode()
    {
        // using menu
        if (inputMapService.IsLayoutEnabled(menuModeLayout))
            return;

        // Reached only when the Menu layout is off; flipping the flag and enabling the matching
        // layout together keeps them in step.
        _isInstructorMode = !_isInstructorMode;
        inputMapService.SetLayoutEnabled(_isInstructorMode ? instructorModeLayout : drivingModeLayout);
        NotifyChange(_isInstructorMode ? instructorModeLocution : drivingModeLocution);
    }

    private void NotifyChange(string message)
    {
        // A new PopUpData is created on each toggle and handed to the GUI service with autoClose
        // on, so the popup dismisses itself.
        PopUpData data = ScriptableObject.CreateInstance<PopUpData>();
        data.message = message;
        data.autoClose = true;
        data.closeAt = 1f;
        data.hideScreenOnShow = false;
        guiService.ShowPopup(data, "DefaultBlockSmallPopupPrefab", POPUP_CLOSE_MODE.LAST);
    }
}
