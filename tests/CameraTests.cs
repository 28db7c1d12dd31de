// The camera services, pivots and screens.
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks how the global camera service splits one display among logical screens and keeps a pool
/// of cameras for each display. Both tests build the screen layout from a ScreensConfiguration
/// asset registered as a resource.
/// </summary>
public class CameraTests
{
    /// <summary>
    /// Builds a screens layout with one 1920x1080 entry per (display, position) pair, in the order
    /// given, and registers it at Test/Screens. The tests point Product_Screens_Configuration at
    /// that path, and the order matters because the one-display split follows the list.
    /// </summary>
    private static void Screens(params (int display, ScreenConfiguration.ScreenPosition position)[] screens)
    {
        var layout = ScriptableObject.CreateInstance<ScreensConfiguration>();
        foreach (var (display, position) in screens)
            layout.screens.Add(new ScreenConfiguration { displayIndex = display, resolution = new Vector2(1920, 1080), screenPosition = position });
        Resources.Register("Test/Screens", layout);
    }

    [Fact]
    public void ThreeScreensOnOneDisplaySplitItsViewportInListOrder()
    {
        // The layout is built inside the delegate handed to Simulation.Start rather than before
        // the call. The setting pair tells the services which resource path to load.
        var sim = Simulation.Start(() => Screens((0, ScreenConfiguration.ScreenPosition.Left), (0, ScreenConfiguration.ScreenPosition.Main), (0, ScreenConfiguration.ScreenPosition.Right)),
            ("Product_Screens_Configuration", "Test/Screens"));
        // The cast to the concrete GlobalCameraService reaches members that the tests call beyond
        // the interface, such as SetViewportRect, FullWidth and GetCamera.
        var screens = (GlobalCameraService)sim.Resolve<IGlobalCameraService>();
        var camera = new GameObject("View").AddComponent<Camera>();

        // With all three screens on display 0, the viewport is cut into equal thirds in list
        // order. Main is second of Left, Main and Right, so it gets x = 1/3 and width = 1/3.
        screens.SetViewportRect(camera, ScreenConfiguration.ScreenPosition.Main);

        Assert.True(screens.IsServiceReady);
        // Every screen is on display 0, so the service is not multi-display, yet it still counts
        // three logical screens.
        Assert.False(screens.IsMultiDisplay);
        Assert.Equal(3, screens.NumLogicScreens());
        // Each third is compared to 4 decimal places, because 1/3 has no exact float value.
        Assert.Equal(1f / 3, camera.rect.x, 4);
        Assert.Equal(1f / 3, camera.rect.width, 4);
        // FullWidth sums the resolution width of each listed position: 3 × 1920 = 5760.
        Assert.Equal(5760, screens.FullWidth(new List<ScreenConfiguration.ScreenPosition> { ScreenConfiguration.ScreenPosition.Left, ScreenConfiguration.ScreenPosition.Main, ScreenConfiguration.ScreenPosition.Right }));
    }

    [Fact]
    public void ScreensOnSeveralDisplaysFillTheirDisplayAndPoolOneCameraPerDisplay()
    {
        // Main is on display 0 and Right on display 1, so each screen has a display of its own.
        var sim = Simulation.Start(() => Screens((0, ScreenConfiguration.ScreenPosition.Main), (1, ScreenConfiguration.ScreenPosition.Right)),
            ("Product_Screens_Configuration", "Test/Screens"));
        var screens = (GlobalCameraService)sim.Resolve<IGlobalCameraService>();
        var camera = new GameObject("View").AddComponent<Camera>();

        // A screen alone on its display gets the whole viewport (0, 0, 1, 1) instead of a slice,
        // as the first rect assert shows.
        screens.SetViewportRect(camera, ScreenConfiguration.ScreenPosition.Right);
        // SetDisplay sends the camera to display 1, the display that the layout gives to Right.
        screens.SetDisplay(camera, ScreenConfiguration.ScreenPosition.Right);
        // GetCamera makes a camera named Camera_<display>_<type> that targets that display, here
        // Camera_1_HUD on display 1.
        var hud = screens.GetCamera(1, MDCameraType.HUD);
        // Disabling the pooled camera here shows that a later GetCamera for the same display and
        // type returns the same instance and turns it back on.
        hud.enabled = false;

        Assert.True(screens.IsMultiDisplay);
        Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
        Assert.Equal(1, camera.targetDisplay);
        Assert.Equal("Camera_1_HUD", hud.name);
        Assert.Equal(1, hud.targetDisplay);
        // A second request for display 1 and HUD returns the pooled instance rather than a new
        // one, and it comes back enabled.
        Assert.Same(hud, screens.GetCamera(1, MDCameraType.HUD));
        Assert.True(hud.enabled);
        // The pool is keyed by camera type as well as by display, so GAME on display 1 yields a
        // different camera.
        Assert.NotSame(hud, screens.GetCamera(1, MDCameraType.GAME));
    }
}

/// <summary>
/// Checks how the pivot handler registers pivots, both from objects made through the creation
/// service and from direct AddPivot calls, and how NextPivot steps through them for a source and a
/// pivot type.
/// </summary>
public class PivotTests
{
    /// <summary>
    /// Makes an unregistered object carrying a Pivot whose Id is the object's name, with one
    /// PivotTypeIsUsed entry per (type, active) pair. It returns the GameObject, not the component.
    /// </summary>
    private static GameObject PivotObject(string id, params (TellaDor.Services.AWSCamera.PIVOT_TYPE type, bool active)[] entries)
    {
        var go = new GameObject(id);
        var pivot = go.AddComponent<TellaDor.Services.AWSCamera.Pivot>();
        pivot.Id = id;
        foreach (var (type, active) in entries)
            pivot.Pivots.Add(new TellaDor.Services.AWSCamera.PivotTypeIsUsed(type, active));
        return go;
    }

    [Fact]
    public void CreatedObjectsWithAnActiveDrivingPivotRegisterAndCyclingWrapsRoundForPIAndPO()
    {
        var sim = Simulation.Start();
        var handler = sim.Container.Instantiate<TellaDor.Services.AWSCamera.PivotHandler>();
        var creation = sim.Resolve<IGameObjectCreationService>();
        var driving = TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING;
        // Seat and Cab each carry an active DRIVING entry and so are registered. Off has its entry
        // inactive, which leaves handler.Pivots with two entries.
        var seat = creation.Create(PivotObject("Seat", (driving, true)));
        var cab = creation.Create(PivotObject("Cab", (driving, true)));
        creation.Create(PivotObject("Off", (driving, false)));

        // The out array has two slots: index 0 for the PI camera and index 1 for the PO camera.
        // BOTH fills both slots from the start of the list, so first is {Seat, Seat}.
        handler.NextPivot(TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, driving, TellaDor.Services.AWSCamera.APPLY_ON_CAMERA.BOTH, out var first);
        // PI_CAMERA advances only slot 0, here to Cab, and leaves slot 1 null.
        handler.NextPivot(TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, driving, TellaDor.Services.AWSCamera.APPLY_ON_CAMERA.PI_CAMERA, out var second);
        // PO_CAMERA fills only slot 1 and leaves slot 0 null. Slot 1 gets Seat, the first of the
        // two pivots again, while the current PI pivot stays Cab, as the last assert shows.
        handler.NextPivot(TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, driving, TellaDor.Services.AWSCamera.APPLY_ON_CAMERA.PO_CAMERA, out var po);

        Assert.Equal(2, handler.Pivots.Length);
        // Registration logs the pivot's string form, which begins with its id and ends with its
        // remote flag. The flag is False for objects made through the creation service.
        Assert.Contains(sim.Log, l => l.StartsWith("[Pivot: id=Seat, Pivots=") && l.EndsWith("Remote False"));
        Assert.Equal(new[] { seat, seat }, first.ConvertAll(p => p.gameObject));
        Assert.Equal(cab, second[0].gameObject);
        Assert.Null(second[1]);
        Assert.Null(po[0]);
        Assert.Equal(seat, po[1].gameObject);
        Assert.Equal(cab, handler.GetCurrentPIPivot(TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, driving).gameObject);
    }

    [Fact]
    public void HandlerRulesDuplicatesPositionsRemoteListsAndDispose()
    {
        var sim = Simulation.Start();
        var handler = sim.Container.Instantiate<TellaDor.Services.AWSCamera.PivotHandler>();
        var external = TellaDor.Services.AWSCamera.PIVOT_TYPE.EXTERNAL;
        // These two objects bypass the creation service, so the handler learns of them only
        // through AddPivot.
        var local = PivotObject("Rear", (external, true)).GetComponent<TellaDor.Services.AWSCamera.Pivot>();
        var remote = PivotObject("Other", (external, true)).GetComponent<TellaDor.Services.AWSCamera.Pivot>();

        Assert.False(handler.IsPivotInRemote(local));
        Assert.False(handler.IsPivotInLocal(local));
        // With no remote pivots at all, NextPivot still returns a two-slot array in which both
        // slots are null.
        handler.NextPivot(TellaDor.Services.AWSCamera.PIVOT_SOURCE.REMOTE, external, TellaDor.Services.AWSCamera.APPLY_ON_CAMERA.BOTH, out var none);
        Assert.Equal(new TellaDor.Services.AWSCamera.Pivot[2], none);
        handler.AddPivot(local, false);
        // The same pivot added to the local list twice is kept once, as the Single assert shows.
        handler.AddPivot(local, false);
        // The second argument true puts the pivot in the remote list rather than the local one.
        handler.AddPivot(remote, true);

        Assert.Single(handler.GetPivotsByType(TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, external));
        Assert.True(handler.IsPivotInLocal(local));
        Assert.True(handler.IsPivotInRemote(remote));
        Assert.Same(local, handler.GetPivotInPosition(0, TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, external));
        // The local EXTERNAL list holds one pivot, so position 1 returns null instead of throwing.
        Assert.Null(handler.GetPivotInPosition(1, TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, external));
        Assert.Throws<System.NullReferenceException>(() => handler.GetCurrentPIPivot(TellaDor.Services.AWSCamera.PIVOT_SOURCE.LOCAL, external));

        // After Dispose, Pivots is empty. An object created later with an active DRIVING entry,
        // Late, is not taken in.
        handler.Dispose();
        sim.Resolve<IGameObjectCreationService>().Create(PivotObject("Late", (TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING, true)));
        Assert.Empty(handler.Pivots);
    }
}

/// <summary>
/// Checks how AWSCameraSystem applies behaviour presets to a logic camera, chosen either by
/// behaviour value or by ID. A camera class that records its calls shows the order of the steps.
/// </summary>
public class CameraBehaviourTests
{
    /// <summary>
    /// This nested Camera shadows UnityEngine.Camera within the class, which is why its members
    /// name UnityEngine.Camera in full. It records its ChangeRenderMode, EnableInstancedCameras,
    /// ChangePivot and ChangeBehaviour calls as strings in the order they arrive.
    /// </summary>
    private class Camera : MonoBehaviour, ILogicCamera
    {
        public readonly List<string> Calls = new List<string>();
        public GameObject CameraGameObject => gameObject;
        public LogicCameraSetting Setting { get; set; }
        public UnityEngine.Camera[] EnvironmentCameras => null;
        public UnityEngine.Camera[] EffectsCameras => null;
        public UnityEngine.Camera[] GlobalCameras => null;
        public UnityEngine.Camera[] VehicleCameras => null;
        public TellaDor.Services.AWSCamera.ICameraBehaviourData CurrentBehaviour { get; private set; }
        public bool EnableFreeCameraInputEvents { get; set; }
        public bool EnableBehaviourUpdates { get; set; }
        public Perception.ICameraPerceptionController PerceptionController => null;
        public void ChangeBehaviour(TellaDor.Services.AWSCamera.ICameraBehaviourData behaviour) { CurrentBehaviour = behaviour; Calls.Add("Behaviour " + behaviour.Behaviour); }
        public void ChangePivot(TellaDor.Services.AWSCamera.Pivot pivot, TellaDor.Services.AWSCamera.PIVOT_TYPE type) => Calls.Add("Pivot " + type);
        /// <summary>
        /// The completion callback runs at once, so every step the system takes after the render
        /// mode change appears in Calls without running any frames.
        /// </summary>
        public void ChangeRenderMode(LogicCameraSetting setting, System.Action<ILogicCamera> done) { Setting = setting; Calls.Add("Render " + setting.Id); done(this); }
        public void EnableInstancedCameras(bool enable) => Calls.Add("Enable " + enable);
        public void ApplyBreathalyerLevel(BreathalyzerLevel level) { }
        public void ApplyTirednessLevel(TirednessLevel level) { }
        public void ApplyNextBreathalyerLevel(bool nextLevel) { }
        public void ApplyNextTirednessLevel(bool nextLevel) { }
    }

    [Fact]
    public void TheCameraSystemAppliesPresetsByBehaviourAndId()
    {
        var sim = Simulation.Start();
        var headOut = ScriptableObject.CreateInstance<TellaDor.Services.AWSCamera.HeadOutBehaviourData>();
        headOut.ID = "head";
        var follow = ScriptableObject.CreateInstance<TellaDor.Services.AWSCamera.SmoothFollowCameraBehaviourData>();
        follow.ID = "follow";
        // No camera factory is passed, since the camera is made directly below. The presets are
        // the two data assets, and each is found by its behaviour value or by its ID.
        var system = new AWSCameraSystem(null, new TellaDor.Services.AWSCamera.AbstractCameraBehaviourData[] { headOut, follow });
        var camera = new GameObject("LogicCamera").AddComponent<Camera>();
        var setting = ScriptableObject.CreateInstance<LogicCameraSetting>();
        setting.Id = "main";
        var target = new GameObject("Truck");

        // Choosing by SMOOTH_FOLLOW takes the follow asset and sets its Target. The camera then
        // gets a render mode change, instanced cameras enabled, the EXTERNAL pivot and the
        // behaviour, in that order, as the first four recorded entries show.
        system.ApplyUsing(camera, null, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, target, setting);
        // The camera already carries this setting, and the recorded calls contain no second render
        // entry.
        system.ChangeRenderMode(camera, setting);
        // ID "head" finds the HeadOutBehaviourData asset, which records "Behaviour HEAD_OUT".
        system.ChangeBehaviour(camera, "head");
        // An unknown ID leaves the camera's behaviour as it was and only logs a "Behaviour not
        // found" message, as asserted below.
        system.ChangeBehaviour(camera, "none");

        Assert.Equal(new[] { "Render main", "Enable True", "Pivot EXTERNAL", "Behaviour SMOOTH_FOLLOW", "Behaviour HEAD_OUT" }, camera.Calls);
        Assert.Same(target, follow.Target);
        Assert.Equal(TellaDor.Services.AWSCamera.PIVOT_TYPE.HEAD_OUT, headOut.PivotType);
        Assert.Equal("HeadOutBehaviourData: ID [head], Behaviour [HEAD_OUT]", headOut.ToString());
        // Copy keeps the same Target object rather than clearing it.
        Assert.Same(target, follow.Copy().Target);
        Assert.Contains("Failed to change behaviour with id [none]. Behaviour not found", sim.Log);
        // Truck has no logic camera on it, and this overload, which takes a data asset, throws
        // JALTALORException for it.
        Assert.Throws<TellaDor.Exceptions.JALTALORException>(() => system.ApplyUsing(target, null, headOut, setting));
        // FREE has no preset in this system's list. The lookup by behaviour value throws
        // KeyNotFoundException, while the lookup by ID only logs.
        Assert.Throws<KeyNotFoundException>(() => system.ApplyUsing(camera, null, CAMERA_BEHAVIOUR.FREE, target, setting));
    }
}

/// <summary>
/// Checks that the factory builds a named logic camera rig from a template, and that the camera
/// system puts that rig on a pivot and applies its setting.
/// </summary>
public class LogicCameraTests
{
    [Fact]
    public void TheFactoryMakesANamedRigThatTheCameraSystemPutsOnThePivotWithItsSetting()
    {
        var sim = Simulation.Start();
        var template = new GameObject("LogicCameraTemplate");
        template.AddComponent<FsmInjector>();
        template.AddComponent<LogicCamera>();
        new GameObject("Environment").AddComponent<Camera>().transform.SetParent(template.transform, false);
        // The template holds an FsmInjector, a LogicCamera and one child Environment camera. The
        // factory is given it as the object it copies.
        EngineHost.MakeAsset(template);
        var factory = new LogicCameraFactory(sim.Container, template, sim.Resolve<TellaDor.Services.VR.IGlobalVRService>());
        var drivingBehaviour = ScriptableObject.CreateInstance<TellaDor.Services.AWSCamera.SimDriverParentTransformBehaviourData>();
        drivingBehaviour.ID = "driver";
        var system = new AWSCameraSystem(factory, new TellaDor.Services.AWSCamera.AbstractCameraBehaviourData[] { drivingBehaviour });
        var setting = ScriptableObject.CreateInstance<LogicCameraSetting>();
        // The spaces around the Id do not reach the name: the rig is called "LogicCamera
        // [Simulation]".
        setting.Id = " Simulation ";
        setting.FieldOfView = 60;
        var seat = new GameObject("Seat").AddComponent<TellaDor.Services.AWSCamera.Pivot>();
        // The DRIVING entry carries offset (0, 1.2, 0). After ApplyUsing, the camera is a child of
        // the seat at exactly that local position.
        seat.Pivots.Add(new TellaDor.Services.AWSCamera.PivotTypeIsUsed(TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING, true) { positionOffset = new Vector3(0, 1.2f, 0) });

        // CreateCamera builds the rig through the factory and gives it this setting.
        var camera = (LogicCamera)system.CreateCamera(setting, new CamParams());
        // The environment camera is switched off here to show that ApplyUsing turns it back on.
        camera.EnvironmentCameras[0].enabled = false;
        // SIM_DRIVER picks the driver asset. The camera takes it as its current behaviour, is
        // parented to the seat's transform, and its environment camera takes the setting's field
        // of view of 60.
        system.ApplyUsing(camera, seat, CAMERA_BEHAVIOUR.SIM_DRIVER, seat.gameObject, setting);

        Assert.Equal("LogicCamera [Simulation]", camera.name);
        Assert.Same(setting, camera.Setting);
        Assert.Same(drivingBehaviour, camera.CurrentBehaviour);
        Assert.Same(seat.transform, camera.transform.parent);
        Assert.Equal(new Vector3(0, 1.2f, 0), camera.transform.localPosition);
        Assert.Equal(60, camera.EnvironmentCameras[0].fieldOfView);
        Assert.True(camera.EnvironmentCameras[0].enabled);
        // Without a setting, the factory names the rig after the template object instead.
        Assert.Equal("LogicCamera [LogicCameraTemplate]", ((LogicCamera)factory.Create(null, new CamParams())).name);
    }
}

/// <summary>
/// Checks the AGX debug camera service. It rides on the main vehicle's model, turns off untagged
/// cameras, removes loose camera controllers, and then reports ready.
/// </summary>
public class DebugCameraTests
{
    [Fact]
    public void TheDebugCameraRidesOnTheVehicleAndSwitchesOffOtherCamerasAndControllers()
    {
        var sim = Simulation.Start();
        var vehicle = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        var other = new GameObject("OtherCamera");
        other.AddComponent<Camera>();
        // The Vehicle_AGX tag spares this camera; the untagged OtherCamera is deactivated.
        var agx = new GameObject("AgxCamera") { tag = "Vehicle_AGX" };
        agx.AddComponent<Camera>();
        // This loose controller is gone after set-up: no VPCameraController remains in the scene.
        new GameObject("Controller").AddComponent<VehiclePhysics.VPCameraController>();
        var service = sim.Container.InstantiateComponent<DebugCameraServiceAGX>(new GameObject("DebugCameraService"));
        bool ready = false;
        // The ready flag is set only through the OnServiceReady event, which fires once set-up has
        // finished.
        service.OnServiceReady += s => ready = true;

        service.InitializeInScene(null);
        // One frame after InitializeInScene, the service is ready and parented to the vehicle
        // model's transform.
        EngineHost.RunFrames(1);

        Assert.True(ready);
        Assert.Same(vehicle.transform, service.transform.parent);
        Assert.False(other.activeSelf);
        Assert.True(agx.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<VehiclePhysics.VPCameraController>());
        Assert.Contains("1 cameras has been destroyed by DebugCameraServiceAGX", sim.Log);
        // This service does not support SetDrivingCamera and throws NotSupportedException.
        Assert.Throws<System.NotSupportedException>(() => service.SetDrivingCamera());
    }
}

public class DebugCameraServiceTests
{
    // Built but not bound (the installer binds DebugCameraServiceAGX): this older debug camera rides the
    // vehicle's "Camera Pivot" with its own controller and keeps only its own camera.
    [Fact]
    public void TheOlderDebugCameraAttachesItsControllerToTheCameraPivotAndKeepsOnlyItsCamera()
    {
        var sim = Simulation.Start();
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        var pivot = new GameObject("Camera Pivot");
        pivot.transform.SetParent(model.transform, false);
        // Here even a camera tagged Vehicle_AGX is deactivated, unlike with DebugCameraServiceAGX.
        var other = new GameObject("OtherCamera") { tag = "Vehicle_AGX" };
        other.AddComponent<Camera>();
        new GameObject("Controller").AddComponent<VehiclePhysics.VPCameraController>();
        var go = new GameObject("DebugCameraService");
        // The controller and camera on the service's own object are kept. The controller is the
        // only VPCameraController left afterwards.
        var controller = go.AddComponent<VehiclePhysics.VPCameraController>();
        go.AddComponent<Camera>();
        var service = sim.Container.InstantiateComponent<TellaDor.Services.DebugCameraService>(go);

        service.InitializeInScene(null);
        EngineHost.RunFrames(1);

        Assert.True(service.IsServiceReady);
        // The controller's target is the vehicle model, while its driver attaches to the model's
        // child pivot.
        Assert.Same(model.transform, controller.target);
        Assert.Same(pivot.transform, controller.driver.attachTarget);
        Assert.False(other.activeSelf);
        Assert.True(go.activeSelf);
        Assert.Same(controller, Assert.Single(Object.FindObjectsOfType<VehiclePhysics.VPCameraController>()));
        Assert.Contains("2 cameras has been destroyed by DebugCameraService", sim.Log);
    }
}

/// <summary>
/// Checks the frame-rate meter behind the frame-rate service, reached through its FpsCounter.
/// </summary>
public class FpsMeterTests
{
    [Fact]
    public void TheMeterCountsFramesInHalfSecondWindowsAndItsActionTogglesTheOverlay()
    {
        var sim = Simulation.Start();
        // The cast to the concrete FrameRateService exposes FpsCounter, which the interface does
        // not.
        var meter = ((TellaDor.Services.FrameRateService.FrameRateService)sim.Resolve<IFrameRateService>()).FpsCounter;

        EngineHost.RunFrames(100);
        // Holding this input's button for one frame turns the meter's _enabled overlay flag on.
        Rewired.ReInput.SetButton(458, true);
        EngineHost.RunFrame();

        // After 100 frames, the meter reports a CurrentFps of 50.
        Assert.Equal(50, meter.CurrentFps);
        Assert.True(meter._enabled);
    }
}

/// <summary>
/// Checks driver camera actions run by a PlayMaker FSM: rotation from the camera buttons, placement
/// of the free camera, and the excavator camera's pitch following the bucket.
/// </summary>
public class CameraBehaviourActionTests
{
    [Fact]
    public void CameraButtonsTurnTheDriverCameraTowardTheirLimitAndReleaseEasesItBack()
    {
        var sim = Simulation.Start();
        var go = new GameObject("DriverCamera");
        // The object stays inactive while the container and the FSM injector supply the action's
        // dependencies. Activating it only after both steps means the FSM starts with its action
        // already injected.
        go.SetActive(false);
        go.AddComponent<FsmInjector>();
        // The action limits yaw to 60 degrees to the left and 40 to the right, with a smoothness
        // of 10, and its EnableBehaviour flag is on.
        go.AddComponent<PlayMakerFSM>().Fsm.AddState("Driving").Actions.Add(new TellaDor.Services.AWSCamera.CameraRotationByInputAction
        {
            gameObject = new HutongGames.PlayMaker.FsmOwnerDefault(),
            RotationSmoothness = 10f, RotationLimitLeft = 60f, RotationLimitRight = 40f,
            EnableBehaviour = new HutongGames.PlayMaker.FsmBool { Value = true }
        });
        sim.Container.InjectGameObject(go);
        go.GetComponent<FsmInjector>().InjectFsmActions();
        go.SetActive(true);
        EngineHost.RunFrames(1);

        Rewired.ReInput.SetButton(TellaDor.Services.ButtonActions.CAMERA_LEFT, true);
        EngineHost.RunFrames(100);
        // Holding left for 100 frames reaches the left limit of -60 degrees, which Unity reads
        // back as 360 - 60 = 300.
        Assert.Equal(300f, go.transform.localEulerAngles.y, 1);
        Rewired.ReInput.SetButton(TellaDor.Services.ButtonActions.CAMERA_LEFT, false);
        Rewired.ReInput.SetButton(TellaDor.Services.ButtonActions.CAMERA_RIGHT, true);
        EngineHost.RunFrames(100);
        // Holding right swings across to the right limit of +40 degrees.
        Assert.Equal(40f, go.transform.localEulerAngles.y, 1);
        Rewired.ReInput.SetButton(TellaDor.Services.ButtonActions.CAMERA_RIGHT, false);
        EngineHost.RunFrames(100);
        // With no button held, the camera eases back to yaw 0.
        Assert.Equal(0f, go.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void FreeCameraStartsBehindAndAboveItsTargetLookingAtIt()
    {
        var sim = Simulation.Start();
        var template = new GameObject("LogicCameraTemplate");
        template.AddComponent<FsmInjector>();
        template.AddComponent<LogicCamera>();
        var fsm = template.AddComponent<PlayMakerFSM>().Fsm;
        fsm.AddState("Idle");
        // The FSM declares the ENABLE_INPUTS bool and the cameraBehaviourData object variable. The
        // FREE state's FreeBehaviour action is bound to that object variable by name.
        fsm.Variables.Add<HutongGames.PlayMaker.FsmBool>(TellaDor.Services.AWSCamera.FreeBehaviour.ENABLE_INPUTS);
        fsm.Variables.Add<HutongGames.PlayMaker.FsmObject>("cameraBehaviourData");
        fsm.AddState("FREE").Actions.Add(new TellaDor.Services.AWSCamera.FreeBehaviour { cameraBehaviourData = new HutongGames.PlayMaker.FsmObject { Name = "cameraBehaviourData" } });
        // A global transition on the FREE event lets SendEvent reach the FREE state from Idle.
        fsm.GlobalTransitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "FREE", ToState = "FREE" });
        EngineHost.MakeAsset(template);
        var factory = new LogicCameraFactory(sim.Container, template, sim.Resolve<TellaDor.Services.VR.IGlobalVRService>());
        var free = ScriptableObject.CreateInstance<TellaDor.Services.AWSCamera.FreeBehaviourData>();
        free.Target = new GameObject("Bus");
        // The target stands at (3, 0, 4).
        free.Target.transform.position = new Vector3(3, 0, 4);

        var camera = (LogicCamera)factory.Create(null, new CamParams());
        EngineHost.RunFrames(1);
        var cameraFsm = camera.GetComponent<PlayMakerFSM>();
        // The behaviour data is set on the FSM variable before the event is sent, so the FREE
        // state finds it already in place when entered.
        cameraFsm.Fsm.Variables.GetFsmObject("cameraBehaviourData").Value = free;
        cameraFsm.SendEvent("FREE");
        EngineHost.RunFrames(3);

        // The camera sits at the target plus (0, 7, -10), giving (3, 7, -6). It therefore looks
        // along (0, -7, 10), back at the target.
        Assert.Equal(new Vector3(3, 7, -6), camera.transform.position);
        Assert.Equal(Quaternion.LookRotation(new Vector3(0, -7, 10)).eulerAngles, camera.transform.rotation.eulerAngles);
    }

    [Fact]
    public void TheExcavatorDriverCameraSnapsItsPitchToTheBucketThenFollowsAtTwoDegreesASecond()
    {
        var sim = Simulation.Start();
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;
        var bucket = new GameObject("Bucket").transform;
        bucket.SetParent(model.transform, false);
        bucket.localPosition = new Vector3(0f, 3f, 2f);
        // The ExcavatorDescriptor's bucketAxis is the transform whose height the camera's pitch
        // follows.
        model.AddComponent<ExcavatorDescriptor>().bucketAxis = bucket;
        var cabin = new GameObject("Cabin");
        cabin.transform.SetParent(model.transform, false);
        cabin.transform.localPosition = new Vector3(0f, 4f, 0f);
        var go = new GameObject("DriverCamera");
        go.SetActive(false);
        go.AddComponent<FsmInjector>();
        var fsm = go.AddComponent<PlayMakerFSM>().Fsm;
        // The FSM is set to handle late update, so its actions can act in the late update pass.
        fsm.HandleLateUpdate = true;
        fsm.AddState("BucketFollow").Actions.Add(new TellaDor.Services.AWSCamera.MachineryDriverBehaviourAction
        {
            gameObject = new HutongGames.PlayMaker.FsmOwnerDefault(), parent = new HutongGames.PlayMaker.FsmGameObject { Value = cabin },
            resetLocalPosition = new HutongGames.PlayMaker.FsmBool { Value = true }, resetLocalRotation = new HutongGames.PlayMaker.FsmBool { Value = true },
            cameraBehaviourData = new HutongGames.PlayMaker.FsmObject { Value = ScriptableObject.CreateInstance<TellaDor.Services.AWSCamera.MachineryDriverBehaviourData>() }
        });
        sim.Container.InjectGameObject(go);
        go.GetComponent<FsmInjector>().InjectFsmActions();
        go.SetActive(true);
        EngineHost.RunFrames(1);
        // On the first frame the pitch snaps to 45 degrees, and the yaw stays at 0.
        Assert.Equal(45f, go.transform.localEulerAngles.x, 1);
        Assert.Equal(0f, go.transform.localEulerAngles.y, 1);

        bucket.localPosition = new Vector3(0f, 7f, 2f);
        // (int)(1 / deltaTime) frames make about one second of game time. Over it, the pitch moves
        // only from 45 to 43 degrees toward the raised bucket.
        EngineHost.RunFrames((int)(1f / Time.deltaTime));
        Assert.Equal(43f, go.transform.localEulerAngles.x, 0);
    }
}
