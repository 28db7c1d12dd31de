// The debugger panel's buttons, clicked by label through the IMGUI stand-in, open its windows, which draw what they read off the running scene.
using System.Linq;
using FENVENIA.PerformanceDebugger.Windows;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class DebuggerScreenTests
{
    private static PerformanceDebuggerManager ShowPanel()
    {
        // Pressing keypad asterisk for one frame and releasing it the next opens the panel. The
        // manager is looked up only after both frames.
        ReInput.SetButton(TellaDorInputs.KeyPadAsterisk, true);
        EngineHost.RunFrame();
        ReInput.SetButton(TellaDorInputs.KeyPadAsterisk, false);
        EngineHost.RunFrame();
        return Object.FindObjectOfType<PerformanceDebuggerManager>();
    }

    /// <summary>
    /// Window titles are the drawn lines starting with "==", in the order of the last GUI pass.
    /// </summary>
    private static string[] Titles() => GUIHost.LastPass.Where(l => l.StartsWith("==")).ToArray();

    [Fact]
    public void ClickedButtonsOpenTheVehicleAndMirrorWindowsWithTheRunsValues()
    {
        var sim = Simulation.Start();
        var model = sim.Resolve<IVehicleService>().MainVehicle.Model3D.transform;
        sim.StartDriving();
        // Full axis 26 after StartDriving moves the car, and 50 frames later its model is past z
        // 1.
        ReInput.SetAxis(26, 1f);
        var manager = ShowPanel();

        GUIHost.Click("Services");
        GUIHost.Click("UserVehicle");
        GUIHost.Click("Rearviews");
        EngineHost.RunFrames(50);

        Assert.True(manager.IsOpen(WindowsID.Id.UserVehicle));
        Assert.True(manager.IsOpen(WindowsID.Id.Rearviews));
        Assert.True(model.position.z > 1f);
        // The expected line is built from the model's current floats, so it matches only if the
        // window prints the live position.
        Assert.Contains($"  X: {model.position.x}  Y: {model.position.y}  Z: {model.position.z}", GUIHost.LastPass);
        // Mirrors 0 Exterior and 2 Interior are listed as ready and ticked.
        Assert.Contains("  0 Exterior (ready)  [x]", GUIHost.LastPass);
        Assert.Contains("  2 Interior (ready)  [x]", GUIHost.LastPass);
        // Clicking "0 Exterior/" turns off the left mirror's renderer and leaves the right one on.
        GUIHost.Click("0 Exterior/");
        EngineHost.RunFrames(2);
        Assert.False(model.Find("RearViewLeft_bn").GetComponent<Renderer>().enabled);
        Assert.True(model.Find("RearViewRight_bn").GetComponent<Renderer>().enabled);

        var titles = Titles();
        // An unknown label clicks nothing, so the titles stay the same after two frames.
        GUIHost.Click("No Such Window");
        EngineHost.RunFrames(2);
        Assert.Equal(titles, Titles());
        Assert.Equal(new[] { "== Debugger Manager ==", "== UserVehicle ==", "== Rearviews ==" }, titles);
    }

    [Fact]
    public void OneCategoryIsOpenAtATimeAndAWindowsButtonClosesIt()
    {
        Simulation.Start();
        var manager = ShowPanel();

        // System is opened and then Services. The FrameRate entry must be drawn and the Memory
        // entry must not.
        GUIHost.Click("System");
        GUIHost.Click("Services");
        GUIHost.Click("FrameRate");
        EngineHost.RunFrames(4);
        Assert.Contains("  [FrameRate]", GUIHost.LastPass);
        Assert.DoesNotContain("  [Memory]", GUIHost.LastPass);
        Assert.Contains("== FrameRate ==", GUIHost.LastPass);

        // Clicking FrameRate again closes its window, and clicking Services again removes the
        // FrameRate entry from the list.
        GUIHost.Click("FrameRate");
        GUIHost.Click("Services");
        EngineHost.RunFrames(3);
        Assert.False(manager.IsOpen(WindowsID.Id.FrameRate));
        Assert.DoesNotContain("  [FrameRate]", GUIHost.LastPass);
    }

    [Fact]
    public void ThePositionsToolListsTheCarsThreeMirrorsAndWritesTheLeftOneMoved()
    {
        Simulation.Start();
        ShowPanel();
        var left = GameObject.Find("RearViewLeft_bn").transform;
        // Before any edit, the left mirror bone stands where the RearViewLeft descriptor stands.
        Assert.Equal(Object.FindObjectsOfType<RearviewDescriptor>().Single(m => m.name == "RearViewLeft").transform.position, left.position);

        GUIHost.Click("Services");
        GUIHost.Click("RearviewsPosition");
        EngineHost.RunFrames(3);
        // Only x is changed; y and z are written as they were.
        GUIHost.Set("RearViewLeft/Position/x", "-1.25");
        GUIHost.Click("Write To File");
        EngineHost.RunFrames(3);

        var names = GUIHost.LastPass.SkipWhile(l => l != "== RearviewPositions ==").Where(l => l.StartsWith("  RearView")).ToArray();
        Assert.Equal(new[] { "  RearViewLeft", "  RearViewRight", "  RearViewCenter" }, names);
        var file = System.IO.File.ReadAllLines(Application.dataPath + "/../Temp/CameraAndRearviews.csv");
        Assert.Equal(new[] { "RearViewLeft_bn", "Local Position;-1.25;1.1;0.8" }, file[1..3]);
    }

    [Fact]
    public void ATypedShadowDistanceAndTheFogSliderReachTheSettingsAndTextThatIsNoNumberIsIgnored()
    {
        var sim = Simulation.Start();
        ShowPanel();
        GUIHost.Click("Settings");
        GUIHost.Click("QualitySettings");
        GUIHost.Click("RenderSettings");
        // Five presses of "▶" come before the settings fields are used.
        for (int i = 0; i < 5; i++) GUIHost.Click("▶");
        // The cascade count is read before any input, so it can be checked against after the
        // non-numeric "four" is ignored.
        int cascades = QualitySettings.shadowCascades;
        EngineHost.RunFrames(8);

        GUIHost.Set("Shadow Distance", "80");
        GUIHost.Set("Fog Density", "0.05");
        GUIHost.Set("Shadow Cascade", "four");
        // Only the shadow distance's Set button is clicked, yet fog density also changes, so the
        // fog slider applies without a button.
        GUIHost.Click("Shadow Distance/Set");
        EngineHost.RunFrames(4);

        Assert.Equal((80f, 0.05f, cascades), (QualitySettings.shadowDistance, RenderSettings.fogDensity, QualitySettings.shadowCascades));
        Assert.Contains("  Shadow Distance: 80  <80>  [Set]", GUIHost.LastPass);
        // A non-numeric entry must not put a FormatException in the log.
        Assert.DoesNotContain(sim.Log, l => l.Contains("FormatException"));
    }

    [Fact]
    public void TheVegetationWindowShowsTheScenesVegetationSettings()
    {
        var sim = Simulation.Start();
        // The plant distance is set on the first vegetation system before the panel opens, and the
        // window must show it as VegetationDistance.
        AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.PlantDistance = 120;
        ShowPanel();

        GUIHost.Click("Services");
        GUIHost.Click("Vegetation");
        EngineHost.RunFrames(3);

        Assert.Contains(GUIHost.LastPass, l => l.StartsWith("  VegetationDistance: 120"));
        // No error about the vegetation service and no null reference may be logged.
        Assert.DoesNotContain(sim.Log, l => l.Contains("IVegetationService") || l.StartsWith("NullReferenceException"));
    }
}
