// Instructor hot keys and keyboard camera switching: the proxies bound by the instructor's proxy installer, on the program's input, map and GUI services.
using System;
using System.Collections.Generic;
using Rewired;
using Rewired.Platforms.Windows;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services.Patterns;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.scene.Input;
using UnityEngine;
using Xunit;
using Zenject;
using Action = TellaDor.Input.Actions.Action;

/// <summary>
/// Starts the instructor station with a recorder bound for several services, presses hot keys or
/// raw keys through the input, runs frames, and checks which recorded calls, layouts, maps and
/// pop-ups follow.
/// </summary>
public class HotKeyTests
{
    /// <summary>Records the calls the hot keys make on the services they drive.</summary>
    private class Recorder : IEnvironmentService, IVehicleSpawnerService, IAWSCameraService, IDeformableTerrainsOperationsService, ISceneryCargoManager
    {
        /// <summary>
        /// Only the requests a hot key can make are recorded, as text with their argument and in
        /// call order, so the assertions compare exact strings; every other member returns null,
        /// zero or false, or does nothing.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        public string ServiceName => "Recorder";
        public bool IsServiceReady => true;
        /// <summary>
        /// OnServiceReady is the one event that really fires; hot keys wait on it, and Ready raises
        /// it by hand so each test decides when the recorder counts as started.
        /// </summary>
        public event ServiceReady OnServiceReady;
        /// <summary>
        /// Subscriptions to the other events are dropped, so handlers attached to them are never
        /// called.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public void Ready() => OnServiceReady?.Invoke(this);

        public void SetModifier(EnvironmentParams.TDaytime daytime) => Calls.Add("SetModifier " + daytime);
        public void SetModifier(EnvironmentParams.TWeather weather) => Calls.Add("SetModifier " + weather);
        public void SetModifier(EnvironmentParams.TModifier modifier) => Calls.Add("SetModifier " + modifier);
        public void SetIntensity(EnvironmentParams.TIntensity intensity) => Calls.Add("SetIntensity " + intensity);
        public void SetWindIntensity(EnvironmentParams.TIntensity intensity) => Calls.Add("SetWindIntensity " + intensity);
        public void NextDaytime() => Calls.Add("NextDaytime");
        public void NextWeather() => Calls.Add("NextWeather");
        public void UpIntensity() => Calls.Add("UpIntensity");
        public void DownIntensity() => Calls.Add("DownIntensity");
        public void UpWindIntensity() => Calls.Add("UpWindIntensity");
        public void DownWindIntensity() => Calls.Add("DownWindIntensity");
        public IEnvironmentConfiguration EnvironmentConfig => null;
        public EnvironmentConditions Conditions => null;
        public event ModifierChange OnModifierEnabled { add { } remove { } }
        public event ModifierChange OnModifierDisabled { add { } remove { } }
        public event ModifierValidate OnValidateFail { add { } remove { } }
        public event EnvironmentConfig OnEnvConfiguration { add { } remove { } }
        public event Daytime OnDaytime { add { } remove { } }
        public event Weather OnWeather { add { } remove { } }
        public event EnvModifier OnEnvModifier { add { } remove { } }
        public event Intensity OnIntensity { add { } remove { } }
        public event WindConfig OnWindConfiguration { add { } remove { } }
        /// <summary>
        /// The two-argument SetModifier also records the enable flag after the modifier.
        /// </summary>
        public void SetModifier(EnvironmentParams.TModifier modifier, bool toBeEnabled) => Calls.Add("SetModifier " + modifier + " " + toBeEnabled);
        public void SetWindDirection(EnvironmentParams.TDirection direction) => Calls.Add("SetWindDirection " + direction);
        public bool IsLowVisibility() => false;
        public void SetActiveBridgeManager(bool isOn) { }
        public void InitializeInScene(TellaDor.Configuration.IExerciseConfiguration exerciseConfiguration) { }
        public void OnExerciseEndInScene() { }
        public void FinalizeInScene() { }
        /// <summary>
        /// Spawn by index is recorded with the index, which is how SPAWNAT3 shows up as
        /// RequestSpawnAt 3.
        /// </summary>
        public void RequestSpawnAt(int index) => Calls.Add("RequestSpawnAt " + index);
        public void NetRequestSpawnAtDistance(float distance) => Calls.Add("NetRequestSpawnAtDistance " + distance);
        public void RequestSpawn() => Calls.Add("RequestSpawn");
        /// <summary>
        /// This overload also records as RequestSpawnAt, but with the position vector instead of an
        /// index.
        /// </summary>
        public void RequestSpawnAt(Vector3 position, Quaternion rotation) => Calls.Add("RequestSpawnAt " + position);
        public void SpawnToTheNearestPoint() => Calls.Add("SpawnToTheNearestPoint");
        public void SetDrivingCamera() => Calls.Add("SetDrivingCamera");
        /// <summary>
        /// Camera requests record the pivot type, and the two-argument overload adds the position,
        /// as in SetCamera EXTERNAL 1.
        /// </summary>
        public void SetCamera(PIVOT_TYPE pivotType) => Calls.Add("SetCamera " + pivotType);
        public void SetCamera(PIVOT_TYPE pivotType, int position) => Calls.Add("SetCamera " + pivotType + " " + position);
        public void RequestConfiguration() => Calls.Add("RequestConfiguration");
        public Transform MainCamera => null;
        public ILogicCamera MainLogicCamera => null;
        public GameObject CurrentPivot => null;
        public event CameraPivotChanged OnCameraPivotChanged { add { } remove { } }
        public event LogicCameraCreated OnCameraCreated { add { } remove { } }
        public event CeilingChanged OnCeilingChanged { add { } remove { } }
        public Pivot NextPivot(PIVOT_TYPE pType) => null;
        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot) { }
        public void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot) { }
        public void EnableCameras(bool enable) { }
        public void EnablePassengerCamera(bool enable) { }
        public void EnableCamerasWithLayer(bool enable, string layer) { }
        public void OnBreathalyerLevel(BreathalyzerLevel level) { }
        public void OnTirednessLevel(TirednessLevel level) { }
        public void OnNextBreathalyerLevel(bool nextLevel) { }
        public void OnNextTirednessLevel(bool nextLevel) { }
        /// <summary>
        /// Returns the recorder itself, so the dumper load keys reach the same Calls list as the
        /// other services.
        /// </summary>
        public ISceneryCargoManager GetCargoManager() => this;
        /// <summary>
        /// Each dumper load level has its own method, so a recorded name tells which level key was
        /// pressed.
        /// </summary>
        public void SetDumpersEmptyFromUser() => Calls.Add("SetDumpersEmptyFromUser");
        public void SetDumpersLoadLevel0() => Calls.Add("SetDumpersLoadLevel0");
        public void SetDumpersLoadLevel25() => Calls.Add("SetDumpersLoadLevel25");
        public void SetDumpersLoadLevel50() => Calls.Add("SetDumpersLoadLevel50");
        public void SetDumpersLoadLevel75() => Calls.Add("SetDumpersLoadLevel75");
        public void SetDumpersLoadLevel100() => Calls.Add("SetDumpersLoadLevel100");
        /// <summary>
        /// The cargo amounts always read 0, since no cargo is carried.
        /// </summary>
        public float SandUnloadedOnDumper => 0;
        public float RocksUnloadedOnDumper => 0;
        public float CargoInVehicle => 0;
        public bool HasAnyZoneChange => false;
        public IEnumerable<UnloadZoneContainer> GetUnloadZoneContainers => null;
        public event Action<float[]> OnUserClearDumpersLoad { add { } remove { } }
        public event System.Action OnDumpersLoadLevelChanged { add { } remove { } }
        public float DumpersLoadLevelSettedFromPI => 0f;
        public event System.Action IsVehiclePoolReady { add { } remove { } }
        public event EventHandler<TellaDor.Services.DeformableTerrains.DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain { add { } remove { } }
        public event EventHandler<ParticlesData> Replay_ParticlesModify { add { } remove { } }
        public TSTrafficAI SpawnCargoDumper(int laneindex) => null;
        public void DisableDumper(object sender) { }
        public void NetNotifyMeshTileModified(int zoneid, int tileindex) { }
        public void ApplyReplayMessageDataToTerrain(int zoneID, int[] compressedData) { }
        public void ApplyReplayMessageDataToParticles(ParticlesData data) { }
        public void RestoreTerrainInitialStatus() { }
        public void ResetParticlesData() { }
        public void ParticlesPause(bool enable) { }
        public void NotifyTileModified(int zoneid, int tileindex) { }
        public void RegisterTerrain(TellaDor.Services.DeformableTerrains.DeformableTerrain terrain) { }
        public void UnregisterTerrain(TellaDor.Services.DeformableTerrains.DeformableTerrain terrain) { }
        public void RegisterTerrainModifier(TellaDor.Services.DeformableTerrains.TerrainModifier modifier) { }
        public void UnregisterTerrainModifier(TellaDor.Services.DeformableTerrains.TerrainModifier modifier) { }
    }

    /// <summary>
    /// Starts the instructor station on a scenario with loadable dumpers, as the exercise chosen
    /// before the scene names it; the recorder stands in for the spawner, camera and terrain
    /// services.
    /// </summary>
    private static Simulation StartInstructor(Recorder recorder)
    {
        // These extra bindings run as the scene container is built: a Quarry scenario with
        // loadable dumpers is added to the parameter database, the context validates SCENARIO as
        // Quarry, and the recorder is bound for three services.
        SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var scenario = new ParamDefinition { Id = "SCENARIO" };
            scenario.Values.Add(new ExerciseParamValue { Value = "Quarry", HasLoadableDumpers = "1" });
            // Inserting at index 0 puts this definition ahead of the database's other parameters.
            container.Resolve<IConfiguration>().OriginalSimParametersDB.Params.Insert(0, scenario);
            container.Resolve<IContextService>().ValidateParameters(new Dictionary<string, string> { ["SCENARIO"] = "Quarry" });
            // One instance serves all three interfaces, so calls through any of them land in the
            // same Calls list.
            container.Bind(typeof(IVehicleSpawnerService), typeof(IAWSCameraService), typeof(IDeformableTerrainsOperationsService)).FromInstance(recorder);
        };
        // The training-manager product brings no camera service, so the recorder is the scene's.
        return Simulation.Start(("Configuration_SimulatorMode", "Instructor"), ("Product_Root", ""), ("Product_Key", "TM"));
    }

    [Fact]
    public void InstructorHotKeysCallTheirServices()
    {
        var recorder = new Recorder();
        var sim = StartInstructor(recorder);
        // The instructor mode initialises input with the PI filter, which both the log line and
        // the resolved input service show.
        Assert.Contains("Input Installer Initialize Input For PI With Filter", sim.Log);
        Assert.IsType<PIFilter>(sim.Resolve<IInputService>());
        // Ready is raised before any key is pressed so that the hot keys act on the first press.
        recorder.Ready();

        // Four actions are pressed at once and three frames are run before the check.
        ReInput.SetButton((int)Action.SPAWNAT3, true);
        ReInput.SetButton((int)Action.BEHINDSPAWNDISTANCE, true);
        ReInput.SetButton((int)Action.LOADLEVEL50, true);
        ReInput.SetButton((int)Action.CONTROLMODE, true);
        EngineHost.RunFrames(3);

        // The calls come in this order, and the spawn-behind key asks for a distance of -30.
        Assert.Equal(new[] { "RequestSpawnAt 3", "NetRequestSpawnAtDistance -30", "SetDumpersLoadLevel50" }, recorder.Calls);
        // The control-mode key records nothing; it leaves the Driving layout enabled.
        Assert.True(sim.Resolve<IInputMapService>().IsLayoutEnabled("Driving"));
        // It also shows a pop-up whose message is the locution key itself.
        Assert.Equal("Locution_1489", sim.Resolve<PseudoSimescarGUIService>().LastPopup.message);
    }

    [Fact]
    public void HotKeysWaitForTheirServiceAndTheMenuBlocksTheModeSwitch()
    {
        var recorder = new Recorder();
        var sim = StartInstructor(recorder);
        // The Menu layout is enabled before any key is pressed, so the control-mode switch happens
        // with the menu open.
        sim.Resolve<IInputMapService>().SetLayoutEnabled("Menu");

        ReInput.SetButton((int)Action.EMPTYDUMPER, true);
        ReInput.SetButton((int)Action.CONTROLMODE, true);
        EngineHost.RunFrame();
        // Before Ready nothing is recorded; the dumper key is ignored while its service has not
        // started.
        Assert.Empty(recorder.Calls);
        // The control-mode key is refused while the menu is open: the Menu layout stays enabled
        // and no pop-up appears.
        Assert.True(sim.Resolve<IInputMapService>().IsLayoutEnabled("Menu"));
        Assert.Null(sim.Resolve<PseudoSimescarGUIService>().LastPopup);

        recorder.Ready();
        // The button is released for a frame and pressed again, so a new press arrives after
        // Ready; only that press is recorded, once.
        ReInput.SetButton((int)Action.EMPTYDUMPER, false);
        EngineHost.RunFrame();
        ReInput.SetButton((int)Action.EMPTYDUMPER, true);
        EngineHost.RunFrame();
        Assert.Equal(new[] { "SetDumpersEmptyFromUser" }, recorder.Calls);
    }

    [Fact]
    public void CameraKeysSwitchViewsAndRearviewMap()
    {
        var recorder = new Recorder();
        var sim = StartInstructor(recorder);
        // The cast gives access to IsMapEnabled, which the map service interface does not offer.
        var maps = (InputMapSystem)sim.Resolve<IInputMapService>();

        // T and raw key code 350 are pressed in the same frame; both select the external camera,
        // the second with position 1.
        ReInput.SetKey(WindowsKeyboardKeyCode.T, true);
        ReInput.SetKey((WindowsKeyboardKeyCode)350, true);
        EngineHost.RunFrame();
        Assert.Equal(new[] { "SetCamera EXTERNAL", "SetCamera EXTERNAL 1" }, recorder.Calls);
        // With the external camera chosen, the Rearviews map is off.
        Assert.False(maps.IsMapEnabled("Rearviews"));

        // S switches back to the driving camera and turns the Rearviews map on again.
        ReInput.SetKey(WindowsKeyboardKeyCode.S, true);
        EngineHost.RunFrame();
        Assert.Equal("SetDrivingCamera", recorder.Calls[2]);
        Assert.True(maps.IsMapEnabled("Rearviews"));
    }
}
