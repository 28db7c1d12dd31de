// Launcher interop results, replay download paths and the fake interop decorator.
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.RemoteFile;
using UnityEngine;
using Xunit;
using Zenject;

public class InteropTests
{
    /// <summary>
    /// Launcher requires the parameter list because it implements IInteropService. Other takes it
    /// only optionally, which shows whether the binding reaches types that are not IInteropService.
    /// </summary>
    private class Launcher : IInteropService { [Inject] public List<Param> overrides; }
    private class Other { [InjectOptional] public List<Param> overrides; }

    [Fact]
    public void DownloadPathsAreSortedByFileKindAndOverridesReachOnlyTheInteropService()
    {
        // AddPath sorts each path by its file name. The .rpl file becomes ReplayPath, the
        // telemetry_ .txt file becomes TelemetryPath, and neither property is changed by Info.txt.
        var paths = new RemoteFileDownloadPaths();
        paths.AddPath("//station/Telemetry/replay_001.rpl");
        paths.AddPath("//station/Telemetry/telemetry_001.txt");
        paths.AddPath("//station/Telemetry/Info.txt");
        Assert.Equal("//station/Telemetry/replay_001.rpl", paths.ReplayPath);
        Assert.Equal("//station/Telemetry/telemetry_001.txt", paths.TelemetryPath);

        var sim = Simulation.Start();
        var container = sim.Container.CreateSubContainer();
        var installer = new GameObject("Interop").AddComponent<FakeInteropDecoratorInstaller>();
        var overrides = new List<Param> { new Param { key = "Product_Key", value = "Default" } };
        // overrideParams is not public, so the list is set by reflection before the installer is
        // injected and its bindings are installed.
        typeof(FakeInteropDecoratorInstaller).GetField("overrideParams", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(installer, overrides);
        container.Inject(installer);
        installer.InstallBindings();

        // The interop service must get the very same list. Other may get null or an empty list,
        // and both pass.
        Assert.Same(overrides, container.Instantiate<Launcher>().overrides);
        Assert.Empty(container.Instantiate<Other>().overrides ?? new List<Param>());
    }
}
