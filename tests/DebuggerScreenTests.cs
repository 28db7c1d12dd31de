// notes/rest.md J3, J7: the debugger panel's buttons, clicked by label through the IMGUI stand-in, open its windows, which draw what they read off the running scene.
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
        ReInput.SetButton(TellaDorInputs.KeyPadAsterisk, true);
        EngineHost.RunFrame();
        ReInput.SetButton(TellaDorInputs.KeyPadAsterisk, false);
        EngineHost.RunFrame();
        return Object.FindObjectOfType<PerformanceDebuggerManager>();
    }

    private static string[] Titles() => GUIHost.LastPass.Where(l => l.StartsWith("==")).ToArray();

    [Fact]
    public void ClickedButtonsOpenTheVehicleAndMirrorWindowsWithTheRunsValues()
    {
        var sim = Simulation.Start();
        var model = sim.Resolve<IVehicleService>().MainVehicle.Model3D.transform;
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        var manager = ShowPanel();

        GUIHost.Click("Services");
        GUIHost.Click("UserVehicle");
        GUIHost.Click("Rearviews");
        EngineHost.RunFrames(50);

        Assert.True(manager.IsOpen(WindowsID.Id.UserVehicle));
        Assert.True(manager.IsOpen(WindowsID.Id.Rearviews));
        Assert.True(model.position.z > 1f);
        Assert.Contains($"  X: {model.position.x}  Y: {model.position.y}  Z: {model.position.z}", GUIHost.LastPass);
        Assert.Contains("  0 Exterior (ready)  [x]", GUIHost.LastPass);
        Assert.Contains("  2 Interior (ready)  [x]", GUIHost.LastPass);

        var titles = Titles();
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

        GUIHost.Click("System");
        GUIHost.Click("Services");
        GUIHost.Click("FrameRate");
        EngineHost.RunFrames(4);
        Assert.Contains("  [FrameRate]", GUIHost.LastPass);
        Assert.DoesNotContain("  [Memory]", GUIHost.LastPass);
        Assert.Contains("== FrameRate ==", GUIHost.LastPass);

        GUIHost.Click("FrameRate");
        GUIHost.Click("Services");
        EngineHost.RunFrames(3);
        Assert.False(manager.IsOpen(WindowsID.Id.FrameRate));
        Assert.DoesNotContain("  [FrameRate]", GUIHost.LastPass);
    }

    [Fact]
    public void ThePositionsToolListsTheCarsThreeMirrors()
    {
        Simulation.Start();
        ShowPanel();

        GUIHost.Click("Services");
        GUIHost.Click("RearviewsPosition");
        EngineHost.RunFrames(3);

        var names = GUIHost.LastPass.SkipWhile(l => l != "== RearviewPositions ==").Where(l => l.StartsWith("  RearView")).ToArray();
        Assert.Equal(new[] { "  RearViewLeft", "  RearViewRight", "  RearViewCenter" }, names);
    }

    [Fact]
    public void TheVegetationWindowShowsTheScenesVegetationSettings()
    {
        var sim = Simulation.Start();
        AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.PlantDistance = 120;
        ShowPanel();

        GUIHost.Click("Services");
        GUIHost.Click("Vegetation");
        EngineHost.RunFrames(3);

        Assert.Contains(GUIHost.LastPass, l => l.StartsWith("  VegetationDistance: 120"));
        Assert.DoesNotContain(sim.Log, l => l.Contains("IVegetationService") || l.StartsWith("NullReferenceException"));
    }
}
