// Dashboard panels brought in later: the speed display, the basic dashboard, the trip computer,
// the slope panel, the licence points, the excavator's mode lamps and needles; the instructor's on-board technology and obstacle distance.
using System.Collections.Generic;
using TellaDor.HUD;
using UnityEngine;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class HudDashboardTests
{
    /// <summary>
    /// Builds a speed display through HudPanelTests.Dashboard. The callback gives its velocity
    /// field two new TextMeshPro texts, on children of the panel named Value and Units. The
    /// running-engine test and the removal test both use this helper.
    /// </summary>
    private static HDES_GP_SpeedDisplay SpeedDisplay(Simulation sim) => HudPanelTests.Dashboard<HDES_GP_SpeedDisplay>(sim, (d, panel) =>
        d.velocity = new AbstractHComponentDescriptor.UnitsDisplay
        {
            ValueText = HudScreenTests.Child(panel, "Value").AddComponent<TextMeshProUGUI>(),
            UnitsText = HudScreenTests.Child(panel, "Units").AddComponent<TextMeshProUGUI>()
        });

    [Fact]
    public void SpeedDisplayShowsThreeDigitsOfTheSpeedWhileTheEngineRuns()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var display = SpeedDisplay(sim);

        // Driving starts before axis 26 is held at 1 for 100 frames and then released, so the bus
        // velocity read afterwards is a moving value; the next assertion requires it to be above
        // zero.
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Rewired.ReInput.SetAxis(26, 0f);
        // The float velocity is truncated rather than rounded, matching the integer the display is
        // expected to format; 42.9 becomes 42.
        int speed = (int)bus.Read<float>(DataBusKey.Velocity);
        Assert.True(speed > 0);
        // The "000" format pads to three digits inside a monospace tag, so a speed of 42 must read
        // "<mspace=0.47em>042</mspace>".
        Assert.Equal($"<mspace=0.47em>{speed:000}</mspace>", display.velocity.ValueText.text);
        Assert.Equal("KM/H", display.velocity.UnitsText.text);
    }

    [Fact]
    public void SpeedDisplayRemovesItselfOffTheSimulationStationOrWithADashboardScreen()
    {
        // Only the dashboard-screen branch of the removal is exercised here: with
        // Configuration_HasDashboardScreen set to "1", no speed display may remain under the UI
        // root after one frame.
        var sim = HudScreenTests.StartHud(("Configuration_HasDashboardScreen", "1"));
        SpeedDisplay(sim);
        EngineHost.RunFrames(1);
        Assert.Null(sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_GP_SpeedDisplay>());
    }

    [Fact]
    public void ExcavatorIdleLampWaitsForTheKeyButPrelubricationDoesNot()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        // Wires only the Idle lamp into overRun and the Prelub lamp into prelub. The assertion
        // after it checks that the descriptor brings its handler component onto the same object.
        var lamps = HudPanelTests.Dashboard<HDES_EX5500_PrelubHeavyLoadAndOverRun>(sim, (d, panel) =>
        {
            d.overRun = HudPanelTests.Lamp(panel, "Idle");
            d.prelub = HudPanelTests.Lamp(panel, "Prelub");
        });
        Assert.NotNull(lamps.GetComponent<EX5500PrelubHeavyLoadAndOverRunHandler>());

        // Both values are written before the key is turned. The test expects the idle lamp to stay
        // off and the prelubrication lamp to light, so only the idle lamp depends on the key.
        bus.Write(DataBusKey.IdleMode, true);
        bus.Write(DataBusKey.HydraulicsPrelubrication, true);
        Assert.False(lamps.overRun.enabled);
        Assert.True(lamps.prelub.enabled);

        // After the key, 110 frames are run before idle mode is written again. The assertion
        // therefore covers a write made with the key already on, rather than the value written
        // while it was off.
        sim.KeyOn();
        EngineHost.RunFrames(110);
        bus.Write(DataBusKey.IdleMode, true);
        Assert.True(lamps.overRun.enabled);
    }

    /// <summary>
    /// Every needle spans 0 to 1 with its minimum at 90 degrees of z rotation; MinValue is left at
    /// its default. The sweep test's angle window is worked out on this scale.
    /// </summary>
    private static AbstractHComponentDescriptor.Needle Needle(GameObject panel, string name) =>
        new AbstractHComponentDescriptor.Needle { Pivot = HudScreenTests.Child(panel, name).transform, MaxValue = 1, MinValueRotation = 90 };

    /// <summary>
    /// Each of the four gauges gets an ON and an OFF needle, each on its own child pivot, assigned
    /// pairwise through tuple deconstruction.
    /// </summary>
    private static HDES_EX5500_Needles ExcavatorNeedles(Simulation sim) => HudPanelTests.Dashboard<HDES_EX5500_Needles>(sim, (d, panel) =>
    {
        (d.coolingLiqNeedleON, d.coolingLiqNeedleOFF) = (Needle(panel, "Coolant"), Needle(panel, "CoolantOff"));
        (d.oilPressureNeedleON, d.oilPressureNeedleOFF) = (Needle(panel, "Oil"), Needle(panel, "OilOff"));
        (d.oilTempNeedleON, d.oilTempNeedleOFF) = (Needle(panel, "OilTemp"), Needle(panel, "OilTempOff"));
        (d.oilHydraPressureNeeldleON, d.oilHydraPressureNeeldleOFF) = (Needle(panel, "Hydraulic"), Needle(panel, "HydraulicOff"));
    });

    [Fact]
    public void ExcavatorNeedlesSweepToTheirMidScaleReadingsWithTheKeyOn()
    {
        var sim = HudScreenTests.StartHud();
        var needles = ExcavatorNeedles(sim);
        sim.KeyOn();
        // 400 frames after the key give the needles time to finish their sweep before any angle is
        // read.
        EngineHost.RunFrames(400);
        // A reading of 0.5 to 0.6 of the scale: 0 to -18 degrees.
        Assert.InRange(Mathf.DeltaAngle(0, needles.oilPressureNeedleON.Pivot.localEulerAngles.z), -18.5f, 0.5f);
    }

    [Fact]
    public void ExcavatorNeedleOfAFaultClearedAtOnceGoesBackToItsReading()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var needles = ExcavatorNeedles(sim);
        var pivot = needles.oilHydraPressureNeeldleON.Pivot;
        sim.KeyOn();
        EngineHost.RunFrames(400);
        // The settled hydraulic needle angle is captured as the reference for after the fault
        // clears.
        float reading = pivot.localEulerAngles.z;

        // The high hydraulic oil temperature breakdown is raised for only 5 frames. It is then
        // replaced with a breakdown of the same id that is built without setting IsBrokenDown.
        bus.Write(DataBusKey.Breakdown, new VehicleDynamics.Breakdown.Breakdown(VehicleDynamics.Breakdown.Id.HighHydraulicOilTemperature) { IsBrokenDown = true });
        EngineHost.RunFrames(5);
        bus.Write(DataBusKey.Breakdown, new VehicleDynamics.Breakdown.Breakdown(VehicleDynamics.Breakdown.Id.HighHydraulicOilTemperature));
        EngineHost.RunFrames(400);
        // With a precision of 0, both the expected zero and the angle difference are rounded to
        // whole degrees, so the needle must come back to within about half a degree of its earlier
        // reading.
        Assert.Equal(0f, Mathf.DeltaAngle(reading, pivot.localEulerAngles.z), 0);
    }

    /// <summary>
    /// Creates a value text on a child named name and a units text on a child named name plus
    /// "Units"; "Speed" therefore yields children Speed and SpeedUnits.
    /// </summary>
    private static AbstractHComponentDescriptor.UnitsDisplay Units(GameObject panel, string name) => new AbstractHComponentDescriptor.UnitsDisplay
    {
        ValueText = HudScreenTests.Child(panel, name).AddComponent<TextMeshProUGUI>(),
        UnitsText = HudScreenTests.Child(panel, name + "Units").AddComponent<TextMeshProUGUI>()
    };

    /// <summary>
    /// Creates a gear text on the named child, plus short and long arrow lamps on children whose
    /// names end in "Short" and "Long".
    /// </summary>
    private static AbstractHComponentDescriptor.LedGearTMPText Gear(GameObject panel, string name) => new AbstractHComponentDescriptor.LedGearTMPText
    {
        Gear = HudScreenTests.Child(panel, name).AddComponent<TextMeshProUGUI>(),
        ShortGearArrow = HudPanelTests.Lamp(panel, name + "Short"),
        LongGearArrow = HudPanelTests.Lamp(panel, name + "Long")
    };

    [Fact]
    public void BasicDashboardShowsTheDrivenCarsSpeedAndGear()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        // The Auto children fill the gears field and the Gear children fill littleGear. Only
        // littleGear's text is checked below.
        var dashboard = HudPanelTests.Dashboard<HDES_IG_BasicDashboard>(sim, (d, panel) =>
        {
            d.velocity = Units(panel, "Speed");
            d.rpm = Units(panel, "Rpm");
            d.gears = Gear(panel, "Auto");
            d.littleGear = Gear(panel, "Gear");
        });

        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Rewired.ReInput.SetAxis(26, 0f);

        // Speed is padded to three digits and RPM to four, so 850 RPM reads "0850". The gear is
        // wrapped in a 0.45em tag without padding.
        Assert.Equal($"<mspace=0.47em>{(int)bus.Read<float>(DataBusKey.Velocity):000}</mspace>", dashboard.velocity.ValueText.text);
        Assert.Equal($"<mspace=0.45em>{bus.Read<int>(DataBusKey.Gear)}</mspace>", dashboard.littleGear.Gear.text);
        Assert.Equal($"<mspace=0.47em>{(int)bus.Read<float>(DataBusKey.RPM):0000}</mspace>", dashboard.rpm.ValueText.text);
    }

    [Fact]
    public void BasicDashboardRemovesItselfWhenTheSettingTurnsItOff()
    {
        // With Configuration_BasicDashboard set to "0", the callback wires nothing. The test
        // checks only that the panel is gone after one frame.
        var sim = HudScreenTests.StartHud(("Configuration_BasicDashboard", "0"));
        HudPanelTests.Dashboard<HDES_IG_BasicDashboard>(sim, (d, panel) => { });
        EngineHost.RunFrames(1);
        Assert.Null(sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_IG_BasicDashboard>());
    }

    [Fact]
    public void TripComputerShowsDistanceAndTimeWithTheKeyOnAndBlanksWithItOff()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var trip = HudPanelTests.Dashboard<HDES_ElectricDriverDisplay>(sim, (d, panel) =>
        {
            d.DistanceTraveledText = HudScreenTests.Child(panel, "Distance").AddComponent<Text>();
            d.TimeTravelText = HudScreenTests.Child(panel, "Time").AddComponent<Text>();
        });
        // Building the descriptor must also add the HCOM_ElectricDriverDisplay handler to the same
        // object.
        Assert.NotNull(trip.GetComponent<HCOM_ElectricDriverDisplay>());

        sim.KeyOn();
        // These writes are asserted without running frames, so the texts must update during the
        // write calls themselves.
        bus.Write(DataBusKey.DistanceTraveled, 12.34f);
        bus.Write(DataBusKey.TimeTravelInSeconds, 3725f);
        // Distance keeps one decimal, so 12.34 becomes "12.3". Time is shown as hours and minutes:
        // 3725 seconds is 1 h 2 min 5 s, which gives "01:02" with the seconds dropped.
        Assert.Equal("12.3", trip.DistanceTraveledText.text);
        Assert.Equal("01:02", trip.TimeTravelText.text);

        // The engine is stopped and the key set to -1 before a new distance of 13 is written. This
        // shows that a fresh value is blanked, not just an old text left in place.
        bus.Write(DataBusKey.EngineRunning, false);
        bus.Write(DataBusKey.IgnitionKey, -1);
        bus.Write(DataBusKey.DistanceTraveled, 13f);
        Assert.Equal("", trip.DistanceTraveledText.text);
    }

    [Fact]
    public void SlopePanelShowsTheRoundedGradeOnlyOnRoadsSteeperThanTheMinimum()
    {
        var sim = HudScreenTests.StartHud();
        // The panel reads a telemetry double rebound into the container. Offroad is seeded with 0
        // first, because that double's GetValue throws for any id missing from Values.
        var telemetry = new HudInstructorTests.Telemetry();
        telemetry.Values[TelemetryId.Offroad] = 0;
        sim.Container.Rebind<ITelemetryService>().FromInstance(telemetry);
        var slope = HudPanelTests.Dashboard<HDES_IG_SlopePanel>(sim, (d, panel) =>
        {
            d.SlopeSign = HudScreenTests.Child(panel, "Sign");
            d.SlopeSign.AddComponent<RectTransform>();
            d.INFSlope = HudScreenTests.Child(panel, "Grade");
            d.INFSlope.AddComponent<RectTransform>();
            d.INFSlope.AddComponent<Text>();
        });

        // A grade of -7.6 shows as "8%": the magnitude is rounded and the sign is not shown in the
        // text.
        telemetry.Values[TelemetryId.InclinometerGrade] = -7.6f;
        EngineHost.RunFrames(1);
        Assert.True(slope.INFSlope.activeSelf);
        Assert.Equal("8%", slope.INFSlope.GetComponent<Text>().text);

        // A grade of 0.6 is below the panel's minimum, so the whole sign is hidden.
        telemetry.Values[TelemetryId.InclinometerGrade] = 0.6f;
        EngineHost.RunFrames(1);
        Assert.False(slope.SlopeSign.activeSelf);
        // A grade of 7 would be steep enough, but with Offroad set to 1 the sign stays hidden, so
        // both conditions must hold.
        telemetry.Values[TelemetryId.InclinometerGrade] = 7f;
        telemetry.Values[TelemetryId.Offroad] = 1;
        EngineHost.RunFrames(1);
        Assert.False(slope.SlopeSign.activeSelf);
    }

    [Fact]
    public void LicencePanelShowsThePointsLeftAfterACollision()
    {
        // The licence starts from a 12-point balance. A camera service is bound only when none
        // exists, which keeps a single binding for the type.
        var sim = InfractionTests.Start(12, null, ("1", 4));
        if (!sim.Container.HasBinding<IGlobalCameraService>()) sim.Container.Bind<IGlobalCameraService>().FromInstance(new HudScreenTests.Cameras());
        var licence = HudPanelTests.Dashboard<HDES_IG_DriverLicensePanel>(sim, (d, panel) =>
        {
            d.licensePoints = HudScreenTests.Child(panel, "Points").AddComponent<TextMeshProUGUI>();
            d.bars = new List<GameObject>();
            // Four bar children are created in order, as Bar0 to Bar3, and each is reachable by
            // its index in bars.
            for (int i = 0; i < 4; i++) d.bars.Add(HudScreenTests.Child(panel, "Bar" + i));
        });
        // Points and the maximum are each padded to three digits, so a full licence reads
        // "012/012".
        Assert.Equal("012/012", licence.licensePoints.text);

        InfractionTests.Hit(sim, new GameObject("Wall"));

        // The collision removes 4 points, giving "008/012". With 8 of 12 points left, bar 2 stays
        // on and bar 3 turns off.
        Assert.Equal("008/012", licence.licensePoints.text);
        Assert.True(licence.bars[2].activeSelf);
        Assert.False(licence.bars[3].activeSelf);
    }

    [Fact]
    public void InstructorsLimiterLampShowsTheStudentsTargetSpeedWhileActive()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new HudInstructorTests.Telemetry();
        sim.Container.Rebind<ITelemetryService>().FromInstance(telemetry);
        // The instructor panels are added to a screen prefab; they become live only after
        // ChangeScreen instantiates it, which is why the test fetches the component again from the
        // UI root.
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "Technology");
        var d = panel.AddComponent<HDES_TP_OnboardTechnology>();
        d.LimiterSpeed = Units(panel, "Limit");
        // The limiter text is seeded with a 0.6em monospace wrapper. The final assertion expects
        // that same wrapper around an unpadded 80 instead of the three zeros.
        d.LimiterSpeed.ValueText.text = "<mspace=0.6em>000</mspace>";
        d.CruiseControlSpeed = Units(panel, "Cruise");
        d.LimiterImage = HudPanelTests.Lamp(panel, "Limiter");
        d.CruiseControlImage = HudPanelTests.Lamp(panel, "CruiseLamp");
        d.TempomatArtImage = HudPanelTests.Lamp(panel, "Tempomat");
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        var technology = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_TP_OnboardTechnology>();
        Assert.NotNull(technology.GetComponent<HCOM_PI_OnBoardTechnology>());

        // Motor on, target 80 km/h, limiter mode and active status are all set before two frames
        // run. The limiter lamp must then be fully opaque while the cruise lamp stays transparent.
        telemetry.Values[TelemetryId.MotorStatus] = 1;
        telemetry.Values[TelemetryId.TargetSpeedInKmH] = 80;
        telemetry.Values[TelemetryId.SpeedControlDeviceMode] = (int)VehicleDynamics.SpeedControlDevice.Mode.SpeedLimiter;
        telemetry.Values[TelemetryId.SpeedControlDeviceStatus] = (int)VehicleDynamics.SpeedControlDevice.Status.Active;
        EngineHost.RunFrames(2);

        Assert.Equal(1f, technology.LimiterImage.color.a);
        Assert.Equal(0f, technology.CruiseControlImage.color.a);
        Assert.Equal("<mspace=0.6em>80</mspace>", technology.LimiterSpeed.ValueText.text);
    }

    [Fact]
    public void InstructorsObstacleDistanceMarksTheDistanceTheStudentReports()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var network = sim.Resolve<INetworkService>();
        // A fresh connection is assigned so the server-side send below has a client to address.
        network.Connection = new NetworkConnection();
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "Distance");
        var d = panel.AddComponent<HDES_PI_DistanceObstacles>();
        // The child names give each button's distance: immediate is 30, easy is 100 and difficult
        // is 50.
        d.immediateDistanceButton = HudScreenTests.Child(panel, "30").AddComponent<Button>();
        d.easyDistanceButton = HudScreenTests.Child(panel, "100").AddComponent<Button>();
        d.difficultDistanceButton = HudScreenTests.Child(panel, "50").AddComponent<Button>();
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        var distance = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_PI_DistanceObstacles>();

        // Reporting a distance of 50 must disable only the 50 button, the difficult one, and leave
        // the 30 and 100 buttons interactable.
        sim.Resolve<INetworkMessageService>().ServerSendMessageToClient(network.Connection, NetMessageType.PI_SPAWNDISTANCE, new CrossingSpawnDistanceNetMessage { distance = 50 });

        Assert.False(distance.difficultDistanceButton.interactable);
        Assert.True(distance.easyDistanceButton.interactable && distance.immediateDistanceButton.interactable);
    }

    [Fact]
    public void InstructorsTrafficIntensityShowsTheExercisesAndFallsBackToNoneOnATrafficError()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var network = sim.Resolve<INetworkService>();
        network.Connection = new NetworkConnection();
        // NetworkServer.active is static, so the finally block turns it off again; otherwise it
        // would stay set for the tests that follow.
        NetworkServer.active = true;
        try
        {
            // A SCENARIO definition whose City value has traffic is inserted first in the
            // parameter list. Validating City with an intensity of 0.66 must then leave the Medium
            // toggle on and None off.
            var scenario = new TellaDor.Configuration.ParamDefinition { Id = "SCENARIO" };
            scenario.Values.Add(new TellaDor.Configuration.ExerciseParamValue { Value = "City", HasTraffic = "1" });
            sim.Resolve<TellaDor.Configuration.IConfiguration>().OriginalSimParametersDB.Params.Insert(0, scenario);
            ((ContextService)sim.Resolve<IContextService>()).ValidateParameters(new Dictionary<string, string> { ["SCENARIO"] = "City", ["TRAFFIC_INTENSITY"] = "0.66" });
            var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
            var panel = HudScreenTests.Child(prefab, "Traffic");
            var d = panel.AddComponent<HDES_PI_TrafficIntensity>();
            d.noneTrafficButton = HudScreenTests.Child(panel, "None").AddComponent<Toggle>();
            d.fewTrafficButton = HudScreenTests.Child(panel, "Few").AddComponent<Toggle>();
            d.mediumTrafficButton = HudScreenTests.Child(panel, "Medium").AddComponent<Toggle>();
            d.manyTrafficButton = HudScreenTests.Child(panel, "Many").AddComponent<Toggle>();
            sim.Resolve<IGUIService>().ChangeScreen("Instructor");
            var traffic = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_PI_TrafficIntensity>();
            Assert.True(((Toggle)traffic.mediumTrafficButton).isOn);
            Assert.False(((Toggle)traffic.noneTrafficButton).isOn);

            // An environment error must leave the toggles as they were; only a traffic error
            // switches the panel to None.
            sim.Resolve<INetworkMessageService>().ClientSendErrorMessage(NetError.ENVIRONMENT);
            Assert.False(((Toggle)traffic.noneTrafficButton).isOn);
            sim.Resolve<INetworkMessageService>().ClientSendErrorMessage(NetError.TRAFFIC);
            Assert.True(((Toggle)traffic.noneTrafficButton).isOn);
        }
        finally
        {
            NetworkServer.active = false;
        }
    }

    [Fact]
    public void FailureLampsShowTheBreakdownsOnTheBusWhileTheEngineRuns()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var failures = HudPanelTests.Dashboard<HDES_BP_Breakdown>(sim, (d, panel) =>
        {
            d.FuelFailure = HudPanelTests.Lamp(panel, "Fuel");
            d.MotorFailure = HudPanelTests.Lamp(panel, "Motor");
        });
        // Before driving starts, the fuel lamp is transparent.
        Assert.Equal(0f, failures.FuelFailure.color.a);

        sim.StartDriving();
        // With the engine running, each NoFuel write must change the fuel lamp's alpha at once, to
        // 1 for true and 0 for false, while the motor lamp stays at 0.
        bus.Write(DataBusKey.NoFuel, true);
        Assert.Equal(1f, failures.FuelFailure.color.a);
        Assert.Equal(0f, failures.MotorFailure.color.a);
        bus.Write(DataBusKey.NoFuel, false);
        Assert.Equal(0f, failures.FuelFailure.color.a);
    }

    [Fact]
    public void InstructorsOilPanelRunsTheLampTestThenShowsTheLevelsAndTheStudentsOilTemperature()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new HudInstructorTests.Telemetry();
        sim.Container.Rebind<ITelemetryService>().FromInstance(telemetry);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "Oil");
        var d = panel.AddComponent<HDES_TP_PressionHeatBatteryOthers>();
        // The heat needle spans 0 to 100 and the bar needle 0 to 10. Both start at 90 degrees.
        d.HeatNeedle = new AbstractHComponentDescriptor.Needle { Pivot = HudScreenTests.Child(panel, "Heat").transform, MinValue = 0, MaxValue = 100, MinValueRotation = 90 };
        d.BarNeedle = new AbstractHComponentDescriptor.Needle { Pivot = HudScreenTests.Child(panel, "Bar").transform, MaxValue = 10, MinValueRotation = 90 };
        // Six oil level lamps are created as Oil0 to Oil5, at indexes 0 to 5.
        d.OilOKLevel = new Image[6];
        for (int i = 0; i < 6; i++) d.OilOKLevel[i] = HudPanelTests.Lamp(panel, "Oil" + i);
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        var oil = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_TP_PressionHeatBatteryOthers>();
        Assert.NotNull(oil.GetComponent<HCOM_PI_PressionHeatBatteryOthers>());

        // Key position 0 lights lamp 5 within one frame. After 110 more frames, lamp 3 must be on
        // and lamp 4 off, so the panel leaves its lamp test and shows a level.
        telemetry.Values[TelemetryId.IgnitionKey] = 0;
        EngineHost.RunFrames(1);
        Assert.True(oil.OilOKLevel[5].enabled);
        EngineHost.RunFrames(110);
        Assert.True(oil.OilOKLevel[3].enabled);
        Assert.False(oil.OilOKLevel[4].enabled);

        // An oil temperature of 75 is three quarters of the 0 to 100 scale. The test expects -45
        // degrees, which is 135 degrees of travel from 90. Precision 2 rounds both values to two
        // decimals before comparing.
        telemetry.Values[TelemetryId.MotorStatus] = 1;
        telemetry.Values[TelemetryId.MotorOilTem] = 75;
        EngineHost.RunFrames(1);
        Assert.Equal(-45f, Mathf.DeltaAngle(0, oil.HeatNeedle.Pivot.localEulerAngles.z), 2);
    }

    /// <summary>
    /// Finds a row by its title text, inactive rows included. Array.Find returns null when no title
    /// matches.
    /// </summary>
    private static HDES_InfoParam Row(GameObject grid, string title) =>
        System.Array.Find(grid.GetComponentsInChildren<HDES_InfoParam>(true), r => r.m_Title.text == title);

    [Fact]
    public void ExerciseConfirmationListsTheParametersAndHidesThoseTheScenarioOrVehicleLack()
    {
        var sim = HudScreenTests.StartHud();
        var db = sim.Resolve<TellaDor.Configuration.IConfiguration>().OriginalSimParametersDB;
        // Reuses an existing definition and value when the database has them, otherwise adds new
        // ones. The title is set to the lowercased id and ShowValueAs to the lowercased value, so
        // SCENARIO/City is expected to show as title "scenario" with value "city".
        TellaDor.Configuration.ParamDefinition Param(string id, string category, string value, System.Action<TellaDor.Configuration.ExerciseParamValue> set = null)
        {
            var param = db.GetParamByID(id) ?? new TellaDor.Configuration.ParamDefinition { Id = id };
            if (!db.Params.Contains(param)) db.Params.Add(param);
            param.Category = category;
            param.Title = id.ToLower();
            var v = param.GetValue(value) ?? new TellaDor.Configuration.ExerciseParamValue { Value = value };
            if (!param.Values.Contains(v)) param.Values.Add(v);
            v.ShowValueAs = value.ToLower();
            set?.Invoke(v);
            return param;
        }
        Param("VEHICLE_TYPE", "VehicleCategory", "Car");
        // City is marked without traffic, which is what hides the traffic intensity row in the
        // scenery grid.
        Param("SCENARIO", "PracticeCategory", "City", v => v.HasTraffic = "0");
        Param("TRAFFIC_INTENSITY", "AmbientPresetCategory", "0.66");
        Param("ABS", "VehicleCategory", "1");
        var row = new GameObject("XMLParamsInfoButton");
        var info = row.AddComponent<HDES_InfoParam>();
        info.m_Title = HudScreenTests.Child(row, "Title").AddComponent<Text>();
        info.m_Value = HudScreenTests.Child(row, "Value").AddComponent<Text>();
        // The row object is made an asset and registered under XMLParamsInfoButton, the name the
        // confirmation screen loads rows by.
        EngineHost.MakeAsset(row);
        Resources.Register("XMLParamsInfoButton", row);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_ExerciseConfirmation>("Confirm");
        var d = HudScreenTests.Child(prefab, "Params").AddComponent<HDES_ExerciseConfirm>();
        d.gridScenaryParameters = HudScreenTests.Child(d.gameObject, "Scenary").AddComponent<VerticalLayoutGroup>();
        d.gridVehicleParameters = HudScreenTests.Child(d.gameObject, "Vehicle").AddComponent<VerticalLayoutGroup>();
        var data = ScriptableObject.CreateInstance<HUDExerciseConfirmScreenData>();
        data.Params = new Dictionary<string, string> { ["VEHICLE_TYPE"] = "Car", ["SCENARIO"] = "City", ["TRAFFIC_INTENSITY"] = "0.66", ["ABS"] = "1" };
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();

        sim.Resolve<IGUIService>().ChangeScreen("Confirm", data);

        var confirm = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_ExerciseConfirm>();
        var scenary = confirm.gridScenaryParameters.gameObject;
        Assert.Equal("city", Row(scenary, "scenario").m_Value.text);
        // The scenery grid holds two rows, scenario and traffic intensity, but only one is active.
        // The vehicle grid has a single active row, vehicle_type, so ABS is not shown.
        Assert.Equal(2, scenary.GetComponentsInChildren<HDES_InfoParam>(true).Length);
        Assert.Single(scenary.GetComponentsInChildren<HDES_InfoParam>());
        var vehicle = confirm.gridVehicleParameters.gameObject;
        Assert.Equal("car", Row(vehicle, "vehicle_type").m_Value.text);
        Assert.Single(vehicle.GetComponentsInChildren<HDES_InfoParam>());
    }

    [Fact]
    public void ParkingSensorPanelSlidesInInReverseShowingNoDistanceWithNothingBehindAndOutAfter()
    {
        var sim = HudScreenTests.StartHud();
        // Both sensor sprites are put in an atlas registered under the HUD atlas name, so the
        // panel can load its on and off icons.
        var atlas = new UnityEngine.U2D.SpriteAtlas();
        foreach (var name in new[] { "IG_IconParkingSensorOn", "IG_IconParkingSensorOff" })
        {
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            sprite.name = name;
            atlas.Add(sprite);
        }
        Resources.Register("HUD_IG_Atlas.spriteatlas", atlas);
        var sensor = HudPanelTests.Dashboard<HDES_IG_ParkingSensorPanel>(sim, (d, panel) =>
        {
            d.ParkingSensorHeader = HudScreenTests.Child(panel, "Header");
            d.ParkingSensorHeader.AddComponent<Animation>().AddClip(new AnimationClip(), "sliding_parkingSensor");
            d.ParkingSensorBody = HudScreenTests.Child(panel, "Body");
            d.ParkingSensorBody.AddComponent<Animation>().AddClip(new AnimationClip(), "slidingBody_parkingSensor");
            d.LeftSensorImage = HudScreenTests.Child(panel, "Left").AddComponent<Image>();
            d.RightSensorImage = HudScreenTests.Child(panel, "Right").AddComponent<Image>();
            d.ParkingSensorText = HudScreenTests.Child(panel, "Distance").AddComponent<TextMeshProUGUI>();
        });
        var slide = sensor.ParkingSensorHeader.GetComponent<Animation>()["sliding_parkingSensor"];
        var selector = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IGearbox>();
        sim.StartDriving();

        // In reverse with nothing behind, after 10 frames the text must read "-.-" and the left
        // icon must be the off sprite. StartsWith also allows for a clone suffix on a sprite taken
        // from an atlas.
        selector.SetAutomaticMode((int)VehicleDynamics.GearboxAutomaticGear.R);
        EngineHost.RunFrames(10);
        Assert.Equal("<mspace=0.3em>-.-</mspace>", sensor.ParkingSensorText.text);
        Assert.StartsWith("IG_IconParkingSensorOff", sensor.LeftSensorImage.sprite.name);
        // The header slide animation plays forward, at speed 1, when reverse is engaged, and
        // backward, at speed -1, once drive is selected.
        Assert.Equal(1f, slide.speed);
        selector.SetAutomaticMode((int)VehicleDynamics.GearboxAutomaticGear.D);
        EngineHost.RunFrames(10);
        Assert.Equal(-1f, slide.speed);
    }
}
