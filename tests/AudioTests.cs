// The Wwise audio service and the scene's audio managers.
using System;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Patterns;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.Locutions;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the global audio service and the locution handling against the recorded state of the
/// sound engine: its loaded banks, parameter values, posted and stopped events and suspension.
/// </summary>
public class AudioTests
{
    /// <summary>
    /// A locution service with no speech behind it: Speak raises started and then completed, Start
    /// raises only started and leaves the speech open, and Stop and ClearLocutions do nothing, so a
    /// test can set when a locution begins and ends.
    /// </summary>
    private class Locutions : IGlobalLocutionService
    {
        public event Action OnSpeakStarted;
        public event Action OnSpeakCompleted;
        public void Speak() { OnSpeakStarted?.Invoke(); OnSpeakCompleted?.Invoke(); }
        public void Start() => OnSpeakStarted?.Invoke();
        public void Stop() { }
        public void ClearLocutions() { }
    }

    /// <summary>
    /// With the default settings, the bank list reads Common and then Default, the current bank is
    /// Default, and the master volume is 80; a posted event's handle shows up among the stopped ids
    /// once StopEvent gets it.
    /// </summary>
    [Fact]
    public void GlobalServiceLoadsTheBanksSetsTheMasterVolumeAndPostsEvents()
    {
        var sim = Simulation.Start();
        var audio = sim.Resolve<IGlobalAudioService>();

        Assert.Equal(new[] { "Common", "Default" }, AkSoundEngine.LoadedBanks);
        Assert.Equal("Default", audio.CurrentAudioBank());
        Assert.Equal(80f, AkSoundEngine.Rtpc("MasterVolume"));
        var go = new GameObject("Horn");
        var playing = audio.PlayEvent(AudioConstants.Event.Horn_On, go);
        audio.StopEvent(playing);
        Assert.Equal(new[] { "Horn_On" }, AkSoundEngine.EventsOn(go));
        Assert.Contains(playing.Id, AkSoundEngine.Stopped);
    }

    [Fact]
    public void WithoutABankNothingPlaysAndTheMasterVolumeIsSilent()
    {
        // Setting the common bank, the bank and the master volume to empty strings leaves the
        // service ready, but with no bank loaded: PlayEvent then returns null instead of a handle
        // and the master volume reads 0.
        var sim = Simulation.Start(("Product_CommonAudiobank", ""), ("Product_Audiobank", ""), ("Configuration_VolumeMaster", ""));
        var audio = sim.Resolve<IGlobalAudioService>();

        Assert.True(audio.IsServiceReady);
        Assert.False(audio.IsBankLoaded());
        Assert.Null(audio.PlayEvent("Horn_On", new GameObject()));
        Assert.Equal(0f, AkSoundEngine.Rtpc("MasterVolume"));
    }

    [Fact]
    public void LocutionsDuckTheMasterVolumeOrSuspendTheMachinerySoundEngine()
    {
        var sim = Simulation.Start();
        var locutions = new Locutions();
        // The fake is passed to the component through the container; the test calls
        // GlobalInitialization itself before raising any locution event.
        var audio = sim.Container.InstantiateComponentOnNewGameObject<GlobalAudioService>("Audio", new object[] { locutions });
        audio.GlobalInitialization();
        // A locution that has started but not completed lowers the master volume from 80 to 30;
        // Speak raises started and completed together, and completion brings it back to 80.
        locutions.Start();
        Assert.Equal(30f, AkSoundEngine.Rtpc("MasterVolume"));
        locutions.Speak();
        Assert.Equal(80f, AkSoundEngine.Rtpc("MasterVolume"));

        // The machinery service reacts to the same fake by suspending the sound engine while a
        // locution is open, not by lowering the volume.
        var machinery = sim.Container.InstantiateComponentOnNewGameObject<MachineryGlobalAudioService>("Machinery", new object[] { locutions });
        machinery.GlobalInitialization();
        locutions.Start();
        Assert.True(AkSoundEngine.Suspended);
        locutions.Speak();
        Assert.False(AkSoundEngine.Suspended);
    }
}

/// <summary>
/// Covers the scene audio service and the vehicle managers it starts, checked through the events
/// posted on the main vehicle's model.
/// </summary>
public class SceneAudioTests
{
    [Fact]
    public void TheSceneAudioServiceStartsTheVehiclesManagersWhichSoundItsEngineAsItIsDriven()
    {
        var sim = Simulation.Start();
        // Three frames let the scene start its managers before anything is looked up.
        EngineHost.RunFrames(3);
        var sceneAudio = sim.Resolve<ISceneAudioService>();
        Assert.True(sceneAudio.IsServiceReady);
        // Exactly one ignition manager exists, and its parent carries the same scene service that
        // the container resolves.
        var ignition = Assert.Single(UnityEngine.Object.FindObjectsOfType<PickupIgnitionAudioManager>());
        Assert.Same(sceneAudio, ignition.transform.parent.GetComponent<SceneAudioService>());
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        Assert.DoesNotContain(AkSoundEngine.EventsOn(model), e => e.StartsWith("Motor"));
        sim.StartDriving();
        // Driving off posts the motor's in event and then its on event, in that order, with the
        // rpm parameter still below 0.1.
        Assert.Equal(new[] { "Motor_In_4x4", "Motor_On_4x4" }, AkSoundEngine.EventsOn(model).Where(e => e.StartsWith("Motor")));
        Assert.True(AkSoundEngine.Rtpc("Rpm_4x4") < 0.1f);

        // Axis 26 held at 1 for 30 frames takes Rpm_4x4 to 1; it is read right after the release,
        // with no frame run in between.
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(30);
        Rewired.ReInput.SetAxis(26, 0f);
        Assert.Equal(1f, AkSoundEngine.Rtpc("Rpm_4x4"));

        // The pilot error beeps when an engine failure is written while the engine runs.
        var bus = sim.Resolve<IDataBusService>();
        // An overheating breakdown is the counter-case: only the engine failure written after it
        // brings the error event.
        bus.Write(DataBusKey.Breakdown, new VehicleDynamics.Breakdown.Breakdown(VehicleDynamics.Breakdown.Id.Overheating) { IsBrokenDown = true });
        Assert.DoesNotContain("Piloto_Error", AkSoundEngine.EventsOn(model));
        bus.Write(DataBusKey.Breakdown, new VehicleDynamics.Breakdown.Breakdown(VehicleDynamics.Breakdown.Id.EngineFailure) { IsBrokenDown = true });
        Assert.Contains("Piloto_Error", AkSoundEngine.EventsOn(model));
    }
}

/// <summary>
/// Covers the perception warnings: the reverse warning and parking beeps on their manager's object,
/// and the blind spot sensor on the model.
/// </summary>
public class PerceptionAudioTests
{
    [Fact]
    public void ReversingSoundsTheReverseWarningButNoParkingBeepWithNothingBehind()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var manager = Assert.Single(UnityEngine.Object.FindObjectsOfType<ParkingSensorAudioManager>()).gameObject;
        var selector = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IGearbox>();
        sim.StartDriving();

        // Selecting R posts only Reverse_On, as nothing has been placed behind the car to set off
        // a parking beep.
        selector.SetAutomaticMode((int)VehicleDynamics.GearboxAutomaticGear.R);
        EngineHost.RunFrames(10);
        Assert.Equal(new[] { "Reverse_On" }, AkSoundEngine.EventsOn(manager));
        selector.SetAutomaticMode((int)VehicleDynamics.GearboxAutomaticGear.D);
        EngineHost.RunFrames(2);
        // Going back to D stops the one event that was posted on the manager's object.
        Assert.Contains(AkSoundEngine.Posted.Single(p => p.GameObject == manager).PlayingId, AkSoundEngine.Stopped);
    }

    [Fact]
    public void TheBlindSpotWarningSoundsWhileTheTurnSignalPointsAtASideWithAVehicleInItsBlindSpot()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        // A stopped vehicle is placed at (-2, 0, -2); the test expects it to answer the left
        // signal and not the right.
        PerceptionTests.Perceive(sim, Tags.VehicleStoppedOnRoad, new Vector3(-2, 0, -2));
        // Earlier events are cleared so that only those caused by the signals get counted.
        AkSoundEngine.Posted.Clear();

        Rewired.ReInput.SetButton((int)Inputs.BUTTON_BUTTON_SIGNAL_RIGHT, true);
        EngineHost.RunFrames(2);
        // The right signal points away from the placed vehicle, so no blind spot event appears.
        Assert.Empty(AkSoundEngine.EventsOn(model).Where(e => e.StartsWith("Blind")));
        Rewired.ReInput.SetButton((int)Inputs.BUTTON_BUTTON_SIGNAL_RIGHT, false);
        Rewired.ReInput.SetButton((int)Inputs.BUTTON_BUTTON_SIGNAL_LEFT, true);
        EngineHost.RunFrames(2);
        Rewired.ReInput.SetButton((int)Inputs.BUTTON_BUTTON_SIGNAL_LEFT, false);
        EngineHost.RunFrames(2);
        // Turning the left signal on posts the sensor's on event, and releasing it posts its off
        // event.
        Assert.Equal(new[] { "Blind_Sensor_On", "Blind_Sensor_Off" }, AkSoundEngine.EventsOn(model).Where(e => e.StartsWith("Blind")));
    }
}

/// <summary>
/// Checks that an impact reported by the AGX simulation reaches a vehicle body's collision event
/// with the other body's tags.
/// </summary>
public class AgxCollisionAudioTests
{
    [Fact]
    public void AnAGXVehicleBodyHearsItsImpactsWithTaggedBodiesFromTheCollisionsService()
    {
        var sim = Simulation.Start(("Product_Root", "TM"), ("Orchestrator_Plugins", "TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin.IAlgorixEnablerPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin"));
        // The cone is registered with the collisions service as a dynamic body, together with its
        // tags; without that, no tags for it would be on record.
        var cone = new GameObject("Cone", typeof(AGXUnity.RigidBody));
        cone.AddComponent<MultiTag>().AddTag(Tags.Cone);
        var coneShape = cone.AddComponent<AGXUnity.Collide.Sphere>().GetInitialized<AGXUnity.Collide.Sphere>().NativeGeometry;
        sim.Resolve<TellaDor.Services.Algoryx.IAlgoryxCollisionsService>().RegisterDynamicRigidBody(cone.GetComponent<AGXUnity.RigidBody>(), cone.GetComponent<MultiTag>());
        var body = new GameObject("Body", typeof(AGXUnity.RigidBody));
        var bodyShape = body.AddComponent<AGXUnity.Collide.Sphere>().GetInitialized<AGXUnity.Collide.Sphere>().NativeGeometry;
        var rigidbody = body.AddComponent<VehicleDynamics.Components.AlgoryxVehicleRigidbody>();
        // The body is injected before Init so that the rigidbody can reach the collisions service.
        sim.Container.InjectGameObject(body);
        rigidbody.Init();
        var heard = new System.Collections.Generic.List<Tags[]>();
        rigidbody.OnAlgoryxCollision += (contact, tags) => heard.Add(tags);

        // A contact between the body's and the cone's sphere geometries is reported straight to
        // the native simulation; exactly one callback is expected, carrying only the cone tag.
        sim.Resolve<TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin.IAlgorixEnablerPlugin>().AGXSimulation.Native
            .ReportImpact(new agxCollide.GeometryContact(bodyShape, coneShape, new agx.Vec3(1, 0, 0)));
        Assert.Equal(new[] { Tags.Cone }, Assert.Single(heard));
    }
}

/// <summary>
/// Checks that the ignition sound state action posts its event, finishes the state and stops its
/// sound when the state is left.
/// </summary>
public class AudioStateActionTests
{
    [Fact]
    public void IgnitionSoundStateEndsWithItsEventAndStopsItOnExit()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        AkSoundEngine.Posted.Clear(); // the start vehicle's own engine and road sounds
        AkSoundEngine.Stopped.Clear();
        var go = new GameObject("EngineSounds");
        // The object stays inactive so its components do not wake before the container and
        // FsmInjector have injected them and the FSM's actions.
        go.SetActive(false);
        go.AddComponent<TellaDor.Services.FsmInjector>();
        var fsm = go.AddComponent<PlayMakerFSM>().Fsm;
        fsm.AddState("Ignition").Actions.Add(new IgnitionPlaySoundStateAction { startAudioId = new HutongGames.PlayMaker.FsmString { Value = "Motor_In" } });
        // The FINISHED transition names Idle before that state is added, because transitions refer
        // to states by name.
        fsm.States[0].Transitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "FINISHED", ToState = "Idle" });
        fsm.AddState("Idle");
        sim.Container.InjectGameObject(go);
        go.GetComponent<TellaDor.Services.FsmInjector>().InjectFsmActions();
        go.SetActive(true);
        EngineHost.RunFrames(1);

        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        // The action posts Motor_In on the main vehicle's model, not on the FSM's own object.
        Assert.Equal(new[] { "Motor_In" }, AkSoundEngine.EventsOn(model));
        EngineHost.RunFrames(2);
        Assert.Equal("Idle", fsm.ActiveStateName);
        // Two frames later the action has raised FINISHED, the FSM sits in Idle, and leaving
        // Ignition stopped the sound it had posted.
        Assert.Contains(AkSoundEngine.Posted.Single(p => p.GameObject == model).PlayingId, AkSoundEngine.Stopped);
    }
}

/// <summary>
/// Covers the rules that every audio manager follows: registration on creation, stopping what it
/// posted on Finish, and posting only while initialized; several concrete managers are also
/// checked.
/// </summary>
public class AudioManagerRuleTests
{
    /// <summary>The scene audio service's part as the managers see it: it keeps the managers that register.</summary>
    private class SceneAudio : ISceneAudioService
    {
        public string ServiceName => "SceneAudio";
        public bool IsServiceReady => true;
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public void InitializeInScene(TellaDor.Configuration.IExerciseConfiguration exerciseConfiguration) { }
        public void OnExerciseEndInScene() { }
        public void FinalizeInScene() { }
        public readonly System.Collections.Generic.List<BaseAudioManager> Managers = new System.Collections.Generic.List<BaseAudioManager>();
        public void RegisterManager(BaseAudioManager manager) => Managers.Add(manager);
    }

    [Fact]
    public void AManagerStopsWhatItPlayedOnFinishAndTracksNothingAfterwards()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        AkSoundEngine.Posted.Clear(); // the start vehicle's own engine and road sounds
        AkSoundEngine.Stopped.Clear();
        var scene = new SceneAudio();
        var horn = sim.Container.InstantiateComponentOnNewGameObject<HornAudioManager>("Horn", new object[] { scene });
        // Creating the manager registers it exactly once, before Init has been called.
        Assert.Same(horn, scene.Managers.Single());
        horn.Init();
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;

        // Pressing and then releasing button 33 gives the horn's on and off events.
        Rewired.ReInput.SetButton(33, true);
        EngineHost.RunFrames(2);
        Rewired.ReInput.SetButton(33, false);
        EngineHost.RunFrames(2);
        Assert.Equal(new[] { "Horn_On", "Horn_Off" }, AkSoundEngine.EventsOn(model));

        horn.Finish();
        // Finish stops every posted id; the stopped ids are compared sorted and without repeats,
        // so a repeated stop still matches and the posted ids must come in rising order.
        Assert.Equal(AkSoundEngine.Posted.Select(p => p.PlayingId), AkSoundEngine.Stopped.Distinct().OrderBy(id => id));
        Rewired.ReInput.SetButton(33, true);
        EngineHost.RunFrames(2);
        // After Finish, a new press posts nothing, and the count stays at the two earlier events.
        Assert.Equal(2, AkSoundEngine.EventsOn(model).Count);
    }

    [Fact]
    public void AManagerInitializedAgainAfterFinishStopsWhatItPlaysOnTheNextFinish()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var horn = sim.Container.InstantiateComponentOnNewGameObject<HornAudioManager>("Horn", new object[] { new SceneAudio() });
        horn.Init();
        horn.Finish();
        // After a second Init, the manager tracks what it posts again, so the next Finish stops
        // the one Horn_On that was posted since then.
        horn.Init();
        AkSoundEngine.Posted.Clear();
        AkSoundEngine.Stopped.Clear();

        Rewired.ReInput.SetButton(33, true);
        EngineHost.RunFrames(2);
        horn.Finish();
        Assert.Equal("Horn_On", AkSoundEngine.Posted.Single().EventName);
        Assert.Contains(AkSoundEngine.Posted.Single().PlayingId, AkSoundEngine.Stopped);
    }

    [Fact]
    public void TheBlinkerClickStartsForTheOnlyLightOnAndStopsWhenNoneIsLeft()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        AkSoundEngine.Posted.Clear(); // the start vehicle's own engine and road sounds
        AkSoundEngine.Stopped.Clear();
        var blinkers = sim.Container.InstantiateComponentOnNewGameObject<BlinkersAudioManager>("Blinkers", new object[] { new SceneAudio() });
        blinkers.Init();
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        var bus = sim.Resolve<IDataBusService>();

        // The blinker event is checked after each light change: it sounds once and stays on while
        // at least one light is still lit, and it stops only when the left light, the last one
        // lit, goes out.
        bus.Write(DataBusKey.WarningLights, true);
        bus.Write(DataBusKey.LeftBlinkerLights, true);
        bus.Write(DataBusKey.WarningLights, false);
        Assert.Equal(new[] { "Indicadores_On" }, AkSoundEngine.EventsOn(model));
        bus.Write(DataBusKey.LeftBlinkerLights, false);
        Assert.Equal(new[] { "Indicadores_On", "Indicadores_Off" }, AkSoundEngine.EventsOn(model));
    }

    /// <summary>A traffic vehicle's sound object under its AI, injected as the scene does.</summary>
    private static TrafficAudioManager TrafficSounds(Simulation sim, string name)
    {
        var vehicle = new GameObject(name);
        vehicle.AddComponent<JALTALORTrafficAI>().Initialize();
        var sounds = new GameObject("Sounds");
        sounds.transform.SetParent(vehicle.transform, false);
        sounds.AddComponent<AkGameObj>();
        sim.Container.InjectGameObject(vehicle);
        return sim.Container.InstantiateComponent<TrafficAudioManager>(sounds, new object[] { new SceneAudio() });
    }

    [Fact]
    public void TheSirenButtonSilencesTheTrafficSirensAndThenAllowsThemAgain()
    {
        var sim = Simulation.Start();
        var traffic = TrafficSounds(sim, "TrafficCar");
        var sounds = traffic.gameObject;
        // The siren type has to be set before Init, which writes it to the Sirens switch on the
        // sound object.
        traffic.SirenType = TrafficAudioManager.SirenTypes.Police;
        traffic.Init();
        EngineHost.RunFrames(2);
        Assert.Equal("Police", AkSoundEngine.Switches[(sounds, "Sirens")]);
        // Two frames in, the entity rpm parameter on the sound object reads 1500.
        Assert.Equal(1500f, AkSoundEngine.Rtpc("RPM_Entities", sounds));

        // Two presses, each followed by a release, leave the siren events reading on, off, on.
        foreach (var pressed in new[] { true, false, true, false })
        {
            Rewired.ReInput.SetButton((int)Inputs.BUTTON_SIREN, pressed);
            EngineHost.RunFrames(2);
        }
        Assert.Equal(new[] { "Siren_On", "Siren_Off", "Siren_On" }, AkSoundEngine.EventsOn(sounds).Where(e => e.StartsWith("Siren")));
        traffic.Finish();
    }

    [Fact]
    public void ATrainInTheTrafficGetsItsEngineRpmWithoutAnEngineEvent()
    {
        var sim = Simulation.Start();
        var traffic = TrafficSounds(sim, "TrafficTrain");
        var sounds = traffic.gameObject;
        // The private traffic type is set to Train by reflection before Init; the checks expect
        // the rpm parameter to still be set and no KeyNotFoundException to have been logged.
        typeof(TrafficAudioManager).GetField("trafficType", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(traffic, TrafficAudioManager.TrafficType.Train);
        traffic.Init();
        EngineHost.RunFrames(2);
        Assert.Equal(1500f, AkSoundEngine.Rtpc("RPM_Entities", sounds));
        Assert.DoesNotContain(sim.Log, line => line.Contains("KeyNotFoundException"));
        traffic.Finish();
    }

    [Fact]
    public void ABusDoorSoundsAtMostOnceEvery2point5SecondsAndKeepsTheLastChangeForLater()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        AkSoundEngine.Posted.Clear(); // the start vehicle's own engine and road sounds
        AkSoundEngine.Stopped.Clear();
        var doors = sim.Container.InstantiateComponentOnNewGameObject<OpenBusDoorAudioManager>("Doors", new object[] { new SceneAudio() });
        doors.Init();
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        var bus = sim.Resolve<IDataBusService>();
        // The door state starts at Close, before any door write.
        Assert.Equal("Close", AkSoundEngine.States["Door_Bus"]);

        bus.Write(DataBusKey.BusFrontDoor, false);
        bus.Write(DataBusKey.BusFrontDoor, true);
        // The state follows each open write at once, while the door event is held back by the time
        // limit.
        Assert.Equal("Open", AkSoundEngine.States["Door_Bus"]);
        bus.Write(DataBusKey.BusFrontDoor, false);
        // A close and an open written in quick succession leave only the open event after 100
        // frames; the close event and the Close state come within 30 more frames.
        bus.Write(DataBusKey.BusFrontDoor, true);
        EngineHost.RunFrames(100);
        Assert.Equal(new[] { "Bus_Open_Door" }, AkSoundEngine.EventsOn(model));
        EngineHost.RunFrames(30);
        Assert.Equal(new[] { "Bus_Open_Door", "Bus_Close_Door" }, AkSoundEngine.EventsOn(model));
        Assert.Equal("Close", AkSoundEngine.States["Door_Bus"]);
    }

    [Fact]
    public void TheAirBrakeHissesOnReleaseAfterAFirmBrakeAtMostOnceIn30Seconds()
    {
        var sim = Simulation.Start();
        var air = sim.Container.InstantiateComponentOnNewGameObject<AirBrakeAudioManager>("AirBrake", new object[] { new SceneAudio() });
        air.Init();
        // 1500 frames are run before the brake sequence, and the events from those frames are
        // cleared.
        EngineHost.RunFrames(1500);
        AkSoundEngine.Posted.Clear(); // the start vehicle's own engine and road sounds
        AkSoundEngine.Stopped.Clear();
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;

        // A light press of 0.2 and its release, then two firm presses let go to 0.05 and to 0,
        // each held for 5 frames, give a single Air_Brake.
        foreach (var brake in new[] { 0.2f, 0f, 1f, 0.05f, 1f, 0f })
        {
            Rewired.ReInput.SetAxis(0, brake);
            EngineHost.RunFrames(5);
        }
        Assert.Equal(new[] { "Air_Brake" }, AkSoundEngine.EventsOn(model));
    }
}
