// The rear-view configuration asset and dummy rear-view service, the rear-view mirrors' set-up and adjustment,
// and the mirrors' cameras on the frame rate.
using System.Linq;
using Rewired;
using TellaDor.Dynadvert.Services;
using TellaDor.Services;
using UnityEngine;
using Xunit;

public class RearviewTests
{
    /// <summary>
    /// GameObject.Find returns null for an unknown name, so GetComponent then throws instead of
    /// returning a descriptor.
    /// </summary>
    private static RearviewDescriptor Mirror(string name) => GameObject.Find(name).GetComponent<RearviewDescriptor>();

    /// <summary>
    /// Holds the button for two frames and allows one frame after release, so the input system sees
    /// both a press and a release.
    /// </summary>
    private static void Press(int action)
    {
        ReInput.SetButton(action, true);
        EngineHost.RunFrames(2);
        ReInput.SetButton(action, false);
        EngineHost.RunFrames(1);
    }

    [Fact]
    public void TheCarsMirrorsGetTheirSetsCamerasAndTexturesAndRenderThroughTheFrameRateService()
    {
        var sim = Simulation.Start();
        var service = (RearviewService)sim.Resolve<IRearviewService>();
        // Five frames give the service time to finish its set-up before the asserts.
        EngineHost.RunFrames(5);

        Assert.True(service.IsServiceReady);
        // The service lists the mirrors in the order left, right, centre.
        Assert.Equal(new[] { "RearViewLeft", "RearViewRight", "RearViewCenter" }, service.Rearviews.Select(r => r.name));
        var left = Mirror("RearViewLeft");
        var camera = left.GetComponentInChildren<Camera>();
        Assert.Equal("UserVehicleRearviewPivots(Clone)", left.transform.parent.name);
        // Side mirrors get a 30-degree field of view and the centre mirror 50 degrees.
        Assert.Equal(30f, camera.fieldOfView);
        Assert.Equal(50f, Mirror("RearViewCenter").GetComponentInChildren<Camera>().fieldOfView);
        Assert.Contains(camera, service.GetRearviewCameras());
        // The descriptor's render texture is both the camera's target and the main texture of the
        // mirror glass material.
        Assert.Same(left.targetRenderTexture, camera.targetTexture);
        Assert.Same(left.targetRenderTexture, left.rearviewRenderer.sharedMaterial.mainTexture);
        // Once set-up is done the mirror camera is left disabled.
        Assert.False(camera.enabled);
    }

    [Fact]
    public void ALiftProductsSceneHasMirrorsButNoFrameRateService()
    {
        var sim = Simulation.Start(("Product_Key", "Lift"));
        EngineHost.RunFrames(5);

        Assert.True(sim.Resolve<TellaDor.Services.IOrchestrator>().OrchestratorReady);
        // The Lift product binds no IFrameRateService, yet the rear-view service still becomes
        // ready.
        Assert.False(sim.Container.HasBinding<TellaDor.Services.IFrameRateService>());
        Assert.True(sim.Resolve<IRearviewService>().IsServiceReady);
    }

    [Fact]
    public void TheCycleButtonAdjustsOneMirrorAtATimeUntilFiveSecondsWithoutInput()
    {
        var sim = Simulation.Start();
        var maps = (InputMapSystem)sim.Resolve<IInputMapService>();
        var gui = sim.Resolve<PseudoSimescarGUIService>();
        var left = Mirror("RearViewLeft").RearviewCamera;
        // Highlight on the vehicle model that shows while the left mirror is being adjusted.
        var highlight = GameObject.Find("UserVehicleModel3D(Clone)").transform.Find("Selection_RearViewLeft").gameObject;

        // The first press selects the left mirror: a popup names it, the Camera input map is
        // turned off, and the highlight appears.
        Press(InputDefs.CHANGE_REARVIEW);
        Assert.Equal("RearViewLeft", gui.LastPopup.message);
        Assert.False(maps.IsMapEnabled("Camera"));
        Assert.True(highlight.activeSelf);

        // Thirty frames of full X input turn the left mirror camera by more than one degree of
        // local yaw, after which CheckSingleMirror returns false for the bounds (-1,-1) and (1,1).
        ReInput.SetAxis(InputDefs.REARVIEW_XAXIS, 1f);
        EngineHost.RunFrames(30);
        ReInput.SetAxis(InputDefs.REARVIEW_XAXIS, 0f);
        Assert.True(left.transform.localEulerAngles.y > 1f);
        Assert.False(left.CheckSingleMirror(new Vector2(-1f, -1f), new Vector2(1f, 1f)));

        // Idles for five seconds' worth of frames plus two, e.g. 252 frames at 0.02 s each; the
        // adjustment then ends with the popup cleared, the Camera map on again and the highlight
        // hidden.
        EngineHost.RunFrames((int)(5f / Time.deltaTime) + 2);
        Assert.Null(gui.LastPopup);
        Assert.True(maps.IsMapEnabled("Camera"));
        Assert.False(highlight.activeSelf);

        // Selection goes on from where it stopped, so the next press picks the right mirror.
        Press(InputDefs.CHANGE_REARVIEW);
        Assert.Equal("RearViewRight", gui.LastPopup.message);
    }

    [Fact]
    public void RandomizingMisadjustsTheExteriorMirrorsAndTheCheckLogsIt()
    {
        var sim = Simulation.Start();
        var service = (RearviewService)sim.Resolve<IRearviewService>();
        // Before any randomizing, the regulation check logs TRUE.
        Press(InputDefs.CHECK_REARVIEW);
        Assert.Contains("TRUE", sim.Log);

        // After randomizing, CheckMirrorsRegulation fails while the centre mirror camera keeps its
        // identity rotation; only the exterior mirrors were moved.
        Press(InputDefs.RANDOMIZE_REARVIEW);
        Assert.False(service.CheckMirrorsRegulation());
        Assert.Equal(Quaternion.identity, Mirror("RearViewCenter").RearviewCamera.transform.localRotation);
        Press(InputDefs.CHECK_REARVIEW);
        Assert.Contains("FALSE", sim.Log);
    }

    [Fact]
    public void SwitchingASideSetsTheStateOfItsMirrorMaterialsAndTellsIt()
    {
        var sim = Simulation.Start();
        var service = (RearviewService)sim.Resolve<IRearviewService>();
        bool? left = null;
        service.OnLeftSwitched += on => left = on;
        // Shared material of the left glass, whose _State float is read after each switch.
        var leftGlass = Mirror("RearViewLeft").rearviewRenderer.sharedMaterial;

        // Switching off raises OnLeftSwitched with false and sets _State to NOT_AVAILABLE;
        // switching back on sets AVAILABLE.
        service.SwitchLeftRearviews(false);
        Assert.False(left);
        Assert.Equal((float)RearViewState.NOT_AVAILABLE, leftGlass.GetFloat("_State"));
        service.SwitchLeftRearviews(true);
        Assert.Equal((float)RearViewState.AVAILABLE, leftGlass.GetFloat("_State"));
    }

    [Fact]
    public void AMirrorWhoseSetIsNotConfiguredFailsTheService()
    {
        var sim = Simulation.Start();
        // A new service instance from the container, separate from the one the scene set up.
        var service = sim.Container.Instantiate<RearviewService>();
        int failure = 0;
        service.OnServiceFailed += (s, group, code, message) => failure = group;
        var stray = new GameObject("Stray").AddComponent<RearviewDescriptor>();
        // Unknown is not a configured set id, so set-up cannot match this descriptor.
        stray.IdConfig = "Unknown";
        new GameObject("Camera").AddComponent<Camera>().transform.SetParent(stray.transform);
        service.AddRearview(stray);

        // Set-up reports the failure through OnServiceFailed with SERVICE_SOFTLOCKED_MIN as its
        // group, and logs a message about the number of descriptors.
        service.InitializeInScene(null);
        Assert.Equal(ServiceExceptionManager.ExceptionCode.SERVICE_SOFTLOCKED_MIN, failure);
        Assert.Contains(sim.Log, l => l.StartsWith("RearviewService El numero de descriptores"));
    }

    [Fact]
    public void ThePositionsWindowGivesEachNamedMirrorItsXScaleOnAllAxes()
    {
        Simulation.Start();
        var mirror = GameObject.Find("RearViewLeft_bn");
        // Distinct X, Y and Z scales, so the result shows which axis was copied.
        mirror.transform.localScale = new Vector3(1.5f, 2f, 1f);
        var window = new GameObject("RearviewPositions").AddComponent<FENVENIA.PerformanceDebugger.Windows.RearviewPositionsWindow>();
        EngineHost.RunFrames(1);

        // OnGUI is non-public on BaseWindow, so it is called by reflection; drawing the window
        // sets each named mirror's scale to its X on all axes, turning 1.5, 2, 1 into 1.5, 1.5,
        // 1.5.
        typeof(FENVENIA.PerformanceDebugger.Windows.BaseWindow).GetMethod("OnGUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(window, null);
        Assert.Equal(Vector3.one * 1.5f, mirror.transform.localScale);
    }
}
