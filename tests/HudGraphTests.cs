// The instructor's telemetry graphs sample the student's telemetry.
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudGraphTests
{
    /// <summary>The instructor station's telemetry as the test sets it.</summary>
    internal class GlobalTelemetry : IGlobalTelemetryService
    {
        public readonly Dictionary<TelemetryId, float> Values = new Dictionary<TelemetryId, float>();
        public event Action OnSceneTelemetryServiceReady { add { } remove { } }
        public event Action OnSceneTelemetryServiceNoReady;
        public event Action OnPlayGraph { add { } remove { } }
        public event Action OnPauseGraph { add { } remove { } }
        public HUDVehicleData VehicleInfo { get; set; }
        public bool TryGetValue(TelemetryId id, out float value) => Values.TryGetValue(id, out value);
        /// <summary>
        /// A channel that was never set reads as 0 instead of failing, so the graph can sample any
        /// id.
        /// </summary>
        public float GetValue(TelemetryId id) => Values.TryGetValue(id, out var value) ? value : 0f;
        public bool TelemetryPaused() => false;
        public bool AmSubscribedToService() => true;
        /// <summary>
        /// Raises the not-ready event that the graph subscribed to, which stands for the instructor
        /// losing the student's telemetry.
        /// </summary>
        public void Stop() => OnSceneTelemetryServiceNoReady();
    }

    [Fact]
    public void ThePedalGraphPlotsTheTelemetryShowsTheChosenChannelsAndGoesWithTheTelemetry()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new GlobalTelemetry();
        telemetry.Values[TelemetryId.BrakePedal] = 0.4f;
        telemetry.Values[TelemetryId.GasPedal] = 0.9f;
        // The stub is bound before the screen is shown, so the graph components find it when the
        // screen builds them.
        sim.Container.Bind<IGlobalTelemetryService>().FromInstance(telemetry);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "Pedals");
        panel.AddComponent<Graph.Graph>();
        var brake = HudScreenTests.Child(panel, "Brake").AddComponent<Toggle>();
        brake.isOn = true;
        var manager = panel.AddComponent<LogSimPedalsGraphManager>();
        manager.BrakeToggle = brake;
        manager.AcceleratorToggle = HudScreenTests.Child(panel, "Gas").AddComponent<Toggle>();
        manager.InchingPedalToggle = HudScreenTests.Child(panel, "Inching").AddComponent<Toggle>();
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        var graph = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<Graph.Graph>();

        // Forty frames give the graph time to take at least two samples of each channel.
        EngineHost.RunFrames(40);
        // Switching off the brake toggle hides channel 0 but leaves the graph playing.
        graph.GetComponentInChildren<Toggle>().isOn = false;

        Assert.True(graph.playing);
        Assert.True(graph.channels[0].points.Count >= 2);
        // Every brake sample equals 0.4, the value set above, because the telemetry never changes
        // in this test.
        Assert.All(graph.channels[0].points, p => Assert.Equal(0.4f, p.y));
        // The gas pedal is plotted on channel 1, so its latest point is 0.9.
        Assert.Equal(0.9f, graph.channels[1].points.Last().y);
        Assert.False(graph.channels[0].visible);
        telemetry.Stop();
        // One frame after the stop, the TelemetryGraphManager has been removed and the gas channel
        // is hidden as well.
        EngineHost.RunFrames(1);
        Assert.Null(graph.GetComponent<TelemetryGraphManager>());
        Assert.False(graph.channels[1].visible);
    }
}
