// Valid settings that the start must run with: VR, a country, a screen layout, a product without
// deformable meshes, an unknown orchestrator plugin, the rear-view service of an Algoryx scene and
// the debug camera install mode.
using System.Linq;
using TellaDor.Dynadvert.Services;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.VR;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

public class StartSettingsTests
{
    [Fact]
    public void AVRStationStartsTheVRRuntimeAndTheScenesVRService()
    {
        // No headset is present, so the OpenVR device does not load, yet XR stays enabled and the
        // VR services still report ready. SteamVR's render instance comes from the TrackedDevices
        // prefab and uses seated tracking.
        var sim = Simulation.Start(("Configuration_Uses_VR", "1"), ("Configuration_VR_Device", "OpenVR"));
        EngineHost.RunFrames(30);

        var vr = Assert.IsType<GlobalVRService>(sim.Resolve<IGlobalVRService>());
        Assert.True(vr.IsServiceReady);
        Assert.True(XRSettings.enabled);
        Assert.Contains("XR: device [OpenVR] not loaded: no headset present", sim.Log);
        Assert.Equal(Valve.VR.ETrackingUniverseOrigin.TrackingUniverseSeated, SteamVR_Render.instance.trackingSpace);
        Assert.Equal("TrackedDevices(Clone)", SteamVR_Render.instance.name);
        Assert.True(sim.Resolve<ISceneVRService>().IsServiceReady);
        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
    }

    [Fact]
    public void ACountryOtherThanTheDefaultStartsWithItsDrivingSide()
    {
        // "NZ" yields a LEFT circulation direction from the localization settings, and startup
        // still completes.
        var sim = Simulation.Start(("Configuration_Country", "NZ"));

        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.Equal(EnvironmentParams.TCirculationDirection.LEFT, sim.Resolve<ILocalizationService>().GetSetting<CirculationDirectionSetting>().CirculationDirectionType);
    }

    [Fact]
    public void AThreeScreenLayoutSplitsTheDisplayInThree()
    {
        // The three-screen layout splits one display into equal columns starting at 0, 1/3 and
        // 2/3, so the right screen's viewport starts at x = 2/3.
        var sim = Simulation.Start(("Product_Screens_Configuration", "Settings/ScreensConfiguration3"));
        var screens = (GlobalCameraService)sim.Resolve<IGlobalCameraService>();
        var camera = new GameObject("Right").AddComponent<Camera>();

        screens.SetViewportRect(camera, ScreenConfiguration.ScreenPosition.Right);

        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.Equal(3, screens.NumLogicScreens());
        Assert.False(screens.IsMultiDisplay);
        Assert.Equal(2f / 3f, camera.rect.x, 4);
    }

    [Fact]
    public void AProductWithoutDeformableMeshesRunsNoMiningScene()
    {
        // With deformable meshes switched off, no WrongDiggingOperationInfraction exists in the
        // scene after start.
        var sim = Simulation.Start(("Product_Has_DeformableMeshes", "0"));

        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.Empty(Object.FindObjectsOfType<TellaDor.Services.Infraction.WrongDiggingOperationInfraction>());
    }

    [Fact]
    public void AnAlgoryxSceneGetsTheDummyRearviewService()
    {
        // This overload of Start runs the given action in place of the default scene load, so the
        // AlgoryxCircuit scene is the one the services see.
        var sim = Simulation.Start(() => UnityEngine.SceneManagement.SceneManager.LoadScene("AlgoryxCircuit"));

        Assert.IsType<DummyRearviewService>(sim.Resolve<IRearviewService>());
        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
    }

    [Fact]
    public void TheDebugInstallModeBindsTheDebugCameraServiceOnTheVehicle()
    {
        // In Debug install mode the debug camera service is parented to the main vehicle's 3D
        // model. It keeps exactly one active camera and logs that it destroyed none.
        var sim = Simulation.Start(("Configuration_CameraInstallMode", "Debug"));
        var service = Assert.IsType<DebugCameraServiceAGX>(sim.Resolve<IAWSCameraService>());
        var model = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D;

        Assert.True(service.IsServiceReady);
        Assert.Same(model.transform, service.transform.parent);
        Assert.True(service.cameraList.Single().gameObject.activeInHierarchy);
        Assert.Contains("0 cameras has been destroyed by DebugCameraServiceAGX", sim.Log);
    }
}
