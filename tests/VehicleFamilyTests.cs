// The vehicle families that VEHICLE_TYPE chooses, each built by the start from its pieces and driven through its own input.
using System.Linq;
using Rewired;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using Xunit;

public class VehicleFamilyTests
{
    /// <summary>
    /// VEHICLE_TYPE always comes first, with any extra settings after it. Three frames are run so
    /// the vehicle can be built. The ready check is a prefix match on "[Vehicle] &lt;type&gt; (id
    /// &lt;id&gt;) ready", so any text after it on that line is ignored.
    /// </summary>
    private static (Simulation sim, IUserVehicle vehicle) Start(string type, params (string, string)[] settings)
    {
        var sim = Simulation.Start(new[] { ("VEHICLE_TYPE", type) }.Concat(settings).ToArray());
        EngineHost.RunFrames(3);
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle;
        Assert.Contains(sim.Log, line => line.StartsWith("[Vehicle] " + type + " (id " + vehicle.Id + ") ready"));
        return (sim, vehicle);
    }

    /// <summary>
    /// Holds the button for two frames and then runs one more frame with it released, so both the
    /// press and the release happen inside frames that actually run.
    /// </summary>
    private static void Press(int button)
    {
        ReInput.SetButton(button, true);
        EngineHost.RunFrames(2);
        ReInput.SetButton(button, false);
        EngineHost.RunFrame();
    }

    [Fact]
    public void TheTrucksRetarderBrakesOffTheThrottleTurtleLimitsItAndTheLowRangeEngagesStopped()
    {
        var (sim, truck) = Start("Truck");
        // The cast throws if the truck is built on any base other than VPVehicleController.
        var controller = (VPVehicleController)truck.Dynamics.VehicleBase;
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(200);
        ReInput.SetAxis(26, 0f);
        // This is the speed with the throttle released, in m/s. It is the baseline that the
        // retarder must cut by more than 2 m/s within 50 frames.
        float coasting = controller.speed;
        // The button is offset by 5 from RetarderOff, and the input channel is then expected to
        // report 5.
        Press(StartVehicle.RetarderOff + 5);
        EngineHost.RunFrames(50);
        Assert.Equal(5, controller.data.Get(Channel.Input, InputData.FastRetarder));
        Assert.True(controller.speed < coasting - 2f);

        // With button 302 held and full throttle, the retarder input must drop back to 0. The
        // speed must level at 25 km/h, where km/h is controller.speed × 3.6 (e.g. 6.94 m/s gives
        // 25.0) and the check is to one decimal.
        ReInput.SetButton(302, true);
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(300);
        Assert.Equal(0, controller.data.Get(Channel.Input, InputData.FastRetarder));
        Assert.Equal(25f, controller.speed * 3.6f, 1);

        ReInput.SetButton(302, false);
        ReInput.SetAxis(26, 0f);
        // Axis 0 is held for 200 frames before button 54 and the low transfer range are pressed.
        // After 300 more frames, a 2.5 centre differential ratio and the log line show that the
        // low range took effect.
        ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(200);
        Press(54);
        Press(StartVehicle.TransferLow);
        EngineHost.RunFrames(300);
        Assert.Equal(2.5f, controller.centerDifferential.gearRatio);
        Assert.Contains(sim.Log, line => line.EndsWith("transfer box engaged"));
    }

    /// <summary>The machine's parts as the vehicle log shows them: its last line's part after the state.</summary>
    private static string Parts(Simulation sim) => sim.Log.Last(line => line.StartsWith("[Vehicle] ") && line.Contains(" | ")).Split(" | ", 2)[1];

    [Theory]
    [InlineData("Excavator", "axis", 252)]
    [InlineData("WheelLoader", "axis", 252)]
    [InlineData("Dumper", "axis", 254)]
    [InlineData("Bulldozer", "axis", 252)]
    [InlineData("MotorGrader", "axis", 546)]
    [InlineData("BackhoeLoader", "button", 272)]
    [InlineData("HaulTruck", "button", 507)]
    public void AMachinesHydraulicControlMovesItsJointOnlyWithTheEngineStarted(string machine, string kind, int control)
    {
        // Driving has not been started, so holding the control for 100 frames must leave the log's
        // parts line unchanged.
        var (sim, _) = Start(machine);
        // Drives either an axis (set to 1 or 0) or a button, whichever the data row's kind names.
        void Control(bool on) { if (kind == "axis") ReInput.SetAxis(control, on ? 1f : 0f); else ReInput.SetButton(control, on); }
        string before = Parts(sim);
        Control(true);
        EngineHost.RunFrames(100);
        Control(false);
        Assert.Equal(before, Parts(sim));

        // With these two buttons held and driving started, the same 100 frames of control must now
        // change the parts line.
        ReInput.SetButton(498, true);
        ReInput.SetButton(32, true);
        sim.StartDriving();
        Control(true);
        EngineHost.RunFrames(100);
        Assert.NotEqual(before, Parts(sim));
    }

    [Theory]
    [InlineData("WheelLoader")]
    [InlineData("Excavator")]
    public void AMachinesKeyAloneLeavesItsEngineOffItsStarterStartsItAndOffStopsIt(string machine)
    {
        var (_, vehicle) = Start(machine);
        var engine = vehicle.Dynamics.GetInteriorComponent<IEngine>();
        // Holding 32 and 30 for 50 frames must leave the engine off. Only the press of 31 starts
        // it, and releasing 30 stops it within two frames.
        ReInput.SetButton(32, true);
        ReInput.SetButton(30, true);
        EngineHost.RunFrames(50);
        Assert.False(engine.IsWorking());

        Press(31);
        Assert.True(engine.IsWorking());
        ReInput.SetButton(30, false);
        EngineHost.RunFrames(2);
        Assert.False(engine.IsWorking());
    }

    [Fact]
    public void TheMotorGradersEngineRunsOnWhileItsArticulationGoesOutAndBack()
    {
        var (_, grader) = Start("MotorGrader");
        var engine = grader.Dynamics.GetInteriorComponent<IEngine>();
        ReInput.SetButton(32, true);
        ReInput.SetButton(30, true);
        Press(31);
        // Axis 540 is held at 1 for 50 frames and returned to 0 for another 50, and the engine
        // must still be running after both.
        ReInput.SetAxis(540, 1f);
        EngineHost.RunFrames(50);
        ReInput.SetAxis(540, 0f);
        EngineHost.RunFrames(50);
        Assert.True(engine.IsWorking());
        ReInput.SetButton(30, false);
        EngineHost.RunFrames(2);
        Assert.False(engine.IsWorking());
    }

    [Theory]
    [InlineData("Motorbike")]
    [InlineData("Scooter")]
    public void ATwoWheelerStartsWithItsKeyAndItsLeanInputSteersIt(string type)
    {
        var (sim, bike) = Start(type);
        var controller = bike.Dynamics.VehicleBase;
        // Before driving starts, full input on axis 26 and a 0.6 lean for 30 frames must leave the
        // speed at 0 and the body at the origin.
        ReInput.SetAxis(26, 1f);
        ReInput.SetAxis(StartVehicle.LeanAxis, 0.6f);
        EngineHost.RunFrames(30);
        Assert.Equal(0f, controller.speed);
        Assert.Equal(Vector3.zero, controller.transform.position);

        ReInput.SetAxis(26, 0f);
        // Axis 0 is held while StartDriving runs and is released straight after.
        ReInput.SetAxis(0, 1f);
        sim.StartDriving();
        ReInput.SetAxis(0, 0f);
        // Gear up is pressed while axis 27 is held full, in the same order the motorbike stall
        // test uses.
        ReInput.SetAxis(27, 1f);
        Press(StartVehicle.GearUpButton);
        ReInput.SetAxis(27, 0f);
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Assert.True(controller.speed > 0f);
        // The lean, still at 0.6, must read as a positive steer and turn the heading to between 1
        // and 180 degrees.
        Assert.True(controller.data.Get(Channel.Input, InputData.Steer) > 0);
        Assert.InRange(controller.transform.eulerAngles.y, 1f, 180f);
    }

    [Fact]
    public void TheMotorbikesEngineStallsWhenLetDownInGearAtIdle()
    {
        var (sim, bike) = Start("Motorbike");
        var engine = bike.Dynamics.GetInteriorComponent<IEngine>();
        sim.StartDriving();
        ReInput.SetAxis(27, 1f);
        Press(StartVehicle.GearUpButton);
        ReInput.SetAxis(27, 0f);
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        // After 50 frames in gear with the throttle released, the engine must still run. Holding
        // axis 0 for 100 frames must then both stop it and mark it as stalled.
        ReInput.SetAxis(26, 0f);
        EngineHost.RunFrames(50);
        Assert.True(engine.IsWorking());

        ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(100);
        Assert.False(engine.IsWorking());
        Assert.True(engine.IsStalled());
    }

    [Fact]
    public void TheBusDoorsOpenWithTheirButtonsAndItsPassengersLoadIt()
    {
        var (sim, bus) = Start("Bus");
        var dataBus = sim.Resolve<TellaDor.Services.IDataBusService>();
        // After three presses and two more frames, the data bus must show both door values true,
        // the cargo fill level must be 0.5 and the door sound event must be on the model.
        Press(122);
        Press(123);
        Press(156);
        EngineHost.RunFrames(2);
        Assert.True(dataBus.Read<bool>(TellaDor.Services.DataBusKey.BusFrontDoor));
        Assert.True(dataBus.Read<bool>(TellaDor.Services.DataBusKey.BusBackDoors));
        Assert.Equal(0.5f, bus.Dynamics.GetInteriorComponent<ICargo>().FillLevel());
        Assert.Contains("Bus_Open_Door", AkSoundEngine.EventsOn(bus.Model3D));
    }

    [Fact]
    public void TheSnowPloughLiftsAndTurnsItsBladesAndSpreadsSalt()
    {
        var (sim, plough) = Start("SnowPlough");
        var snowPlow = plough.Dynamics.GetInteriorComponent<ISnowPlow>();
        // The lift and the left blade's turn must both rise above 0. The spread rate is expected
        // to be 1 even though axis 655 is held at 0.5.
        ReInput.SetAxis(650, 1f);
        ReInput.SetAxis(651, 1f);
        ReInput.SetButton(654, true);
        ReInput.SetAxis(655, 0.5f);
        EngineHost.RunFrames(50);
        Assert.True(snowPlow.Lift > 0f);
        Assert.True(snowPlow.LeftBlade.Turn > 0f);
        Assert.Equal(1f, snowPlow.SaltSpreader.SpreadRate);
        // Button 653 must bring the lift back to 0 within two frames, while the other inputs are
        // still held.
        ReInput.SetButton(653, true);
        EngineHost.RunFrames(2);
        Assert.Equal(0f, snowPlow.Lift);
    }
}
