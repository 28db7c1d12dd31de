// The debugger panel on keypad *, its windows opened with the scene's services, its saved layout and the F11 FPS counter; the quality settings window saves a snapshot file that reads back as the settings; the Babel windows without a board.
using System.IO;
using System.Reflection;
using CodeStage.AdvancedFPSCounter;
using Rewired;
using TellaDor.Services;
using FENVENIA.FileManager;
using FENVENIA.PerformanceDebugger.FileManagers;
using FENVENIA.PerformanceDebugger.Windows;
using UnityEngine;
using Xunit;

public class PerformanceDebuggerTests
{
    [Fact]
    public void QualitySnapshotReadsBackAsTheSettings()
    {
        Simulation.Start();
        // The window is created outside the debugger manager and gets one frame to initialise
        // before the settings are changed.
        var window = new GameObject("QualitySettings").AddComponent<QualitySettingsWindow>();
        EngineHost.RunFrames(1);
        QualitySettings.lodBias = 1.75f;
        QualitySettings.vSyncCount = 2;
        QualitySettings.shadowCascade4Split = new Vector3(0.1f, 0.3f, 0.6f);

        // The file is written into the file manager's folder with the .pdqs extension added to the
        // given name.
        window.DoSave("snapshot-test");
        var info = QualitySettingsFileManager.Read(Path.Combine(FileWriterUtils.Folder, "snapshot-test.pdqs"));

        Assert.Equal(1.75f, info.lodBias);
        Assert.Equal(2, info.vSyncCount);
        Assert.Equal(new Vector3(0.1f, 0.3f, 0.6f), info.shadowCascade4Split);
        // maxQueuedFrames is never set here, so the snapshot must simply hold whatever value is
        // current.
        Assert.Equal(QualitySettings.maxQueuedFrames, info.maxQueuedFrames);
        // Reading a file that does not exist returns null rather than throwing.
        Assert.Null(QualitySettingsFileManager.Read(Path.Combine(FileWriterUtils.Folder, "none.pdqs")));
    }

    private static void Press(int action)
    {
        // A press followed by a release, each with its own frame, gives one button-down edge and
        // leaves the button up for the next press.
        ReInput.SetButton(action, true);
        EngineHost.RunFrame();
        ReInput.SetButton(action, false);
        EngineHost.RunFrame();
    }

    /// <summary>
    /// Reaches private methods too; a misspelt name makes GetMethod return null and Invoke then
    /// throws.
    /// </summary>
    private static void Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

    /// <summary>
    /// Only non-public instance fields are found, so this is meant for the window's private service
    /// fields.
    /// </summary>
    private static T Field<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    [Fact]
    public void KeypadAsteriskShowsThePanelAndItsWindowsGetTheSceneServices()
    {
        var sim = Simulation.Start();
        var manager = Object.FindObjectOfType<PerformanceDebuggerManager>();
        Assert.False(manager.enabled);

        // The panel starts disabled, and one keypad-asterisk press enables the manager.
        Press(TellaDorInputs.KeyPadAsterisk);
        Assert.True(manager.enabled);

        Call(manager, "SwitchWindow", WindowsID.Id.Traffic);
        // Opening a window creates a child of the manager named after the window id.
        var traffic = manager.transform.Find("Traffic").GetComponent<TrafficWindow>();
        Assert.Equal((int)WindowsID.Id.Traffic, traffic.windowIndex);
        // The window must hold the same traffic service instance the scene's container resolves.
        Assert.Same(sim.Resolve<ITrafficService>(), Field<ITrafficService>(traffic, "trafficService"));

        // Hiding the panel must also disable its open windows.
        Press(TellaDorInputs.KeyPadAsterisk);
        Assert.False(manager.enabled);
        Assert.False(traffic.enabled);

        // Switching an open window closes it; the child object is only gone after a frame, because
        // destruction completes at frame end.
        Call(manager, "SwitchWindow", WindowsID.Id.Traffic);
        EngineHost.RunFrame();
        Assert.False(manager.IsOpen(WindowsID.Id.Traffic));
        Assert.Null(manager.transform.Find("Traffic"));
    }

    [Fact]
    public void SavedLayoutReopensTheWindowsButTheSaveWindow()
    {
        var layout = Path.Combine(FileWriterUtils.Folder, "PQPerformanceLayout.pdlt");
        // The layout file persists across simulations, so finally deletes it and later tests do
        // not start with these windows open.
        try
        {
            Simulation.Start();
            var manager = Object.FindObjectOfType<PerformanceDebuggerManager>();
            Call(manager, "SwitchWindow", WindowsID.Id.FPS);
            // The Save window is open too, so the later assertion shows that a saved layout does
            // not reopen it.
            Call(manager, "SwitchWindow", WindowsID.Id.Save);
            EngineHost.RunFrame();
            var fps = manager.transform.Find("FPS").GetComponent<FPSWindow>();
            fps.windowPosition = new Rect(10, 20, 200, 90);
            fps.currentColor = Color.red;
            // The layout stores each open window's position and colour.
            manager.SaveLayout();

            // A new simulation reads the layout back when the manager starts.
            Simulation.Start();
            manager = Object.FindObjectOfType<PerformanceDebuggerManager>();
            Assert.True(manager.IsOpen(WindowsID.Id.FPS));
            Assert.False(manager.IsOpen(WindowsID.Id.Save));
            fps = manager.transform.Find("FPS").GetComponent<FPSWindow>();
            Assert.Equal(new Rect(10, 20, 200, 90), fps.windowPosition);
            Assert.Equal(Color.red, fps.currentColor);
            // The restored window stays disabled because the panel itself is still hidden.
            Assert.False(fps.enabled);
        }
        finally
        {
            File.Delete(layout);
        }
    }

    [Fact]
    public void SaveWritesOnlyForAnOpenWindow()
    {
        var file = Path.Combine(FileWriterUtils.Folder, "save-rule-test.pdqs");
        Simulation.Start();
        var manager = Object.FindObjectOfType<PerformanceDebuggerManager>();

        // Saving for a window that is not open writes nothing.
        manager.Save(WindowsID.Id.QualitySettings, "save-rule-test");
        Assert.False(File.Exists(file));

        Call(manager, "SwitchWindow", WindowsID.Id.QualitySettings);
        EngineHost.RunFrame();
        manager.Save(WindowsID.Id.QualitySettings, "save-rule-test");
        Assert.True(File.Exists(file));
        File.Delete(file);
    }

    [Fact]
    public void F11ShowsAndHidesTheFpsCounter()
    {
        Simulation.Start();
        var counter = Object.FindObjectOfType<AFPSCounter>();
        Assert.False(counter.enabled);

        Press(TellaDorInputs.F11);
        Assert.True(counter.enabled);
        EngineHost.RunFrames(30);
        // 30 frames give the counter enough samples to print its reading into the last GUI pass.
        Assert.Contains("FPS: 50", GUIHost.LastPass);
        Press(TellaDorInputs.F11);
        Assert.False(counter.enabled);
        // Once the counter is hidden, its text no longer appears in the GUI output.
        Assert.DoesNotContain("FPS: 50", GUIHost.LastPass);
    }
}
