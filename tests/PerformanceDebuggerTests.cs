// notes/rest.md J4: the quality settings window saves a snapshot file that reads back as the settings; J9: the Babel windows without a board.
using System.IO;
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
        var window = new GameObject("QualitySettings").AddComponent<QualitySettingsWindow>();
        EngineHost.RunFrames(1);
        QualitySettings.lodBias = 1.75f;
        QualitySettings.vSyncCount = 2;
        QualitySettings.shadowCascade4Split = new Vector3(0.1f, 0.3f, 0.6f);

        window.DoSave("snapshot-test");
        var info = QualitySettingsFileManager.Read(Path.Combine(FileWriterUtils.Folder, "snapshot-test.pdqs"));

        Assert.Equal(1.75f, info.lodBias);
        Assert.Equal(2, info.vSyncCount);
        Assert.Equal(new Vector3(0.1f, 0.3f, 0.6f), info.shadowCascade4Split);
        Assert.Equal(QualitySettings.maxQueuedFrames, info.maxQueuedFrames);
        Assert.Null(QualitySettingsFileManager.Read(Path.Combine(FileWriterUtils.Folder, "none.pdqs")));
    }

    [Fact]
    public void BabelDashboardsReportTheBoardMissing()
    {
        Simulation.Start();
        var window = new GameObject("BabelDashboards").AddComponent<BabelDashboardsDebugWindow>();
        EngineHost.RunFrames(1);

        typeof(BaseWindow).GetMethod("OnGUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(window, null);

        Assert.Equal("Babel Not Found", window._result);
    }
}
