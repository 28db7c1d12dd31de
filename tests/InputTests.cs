// The input stack: installer paths, and input set on the Rewired stand-in reaching IInputService.
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using Xunit;

public class InputTests
{
    [Fact]
    public void ButtonAndAxisReachTheInputServiceInTheirFrame()
    {
        var sim = Simulation.Start();
        // The BABEL error line is expected only when no other simulator instance is running, so
        // that check is guarded by the configuration flag. The other two installer lines are
        // required either way.
        Assert.Contains("Input Installer Installing GlobalInputInstaller", sim.Log);
        if (!sim.Resolve<IConfiguration>().IsOtherSimulatorInstanceRunning)
            Assert.Contains("Input Installer BABEL error -1. Installing Input for Editor", sim.Log);
        Assert.Contains("Input Installer Initialize Input For Editor With Filter", sim.Log);

        var input = sim.Resolve<IInputService>();
        // The service bound to IInputService is expected to be an InvertFilter, and it must report
        // ready before any subscription is made.
        Assert.IsType<InvertFilter>(input);
        Assert.True(input.IsServiceReady);
        // Each entry records the frame a callback ran in and the button state it read then. This
        // lets the assertions check both timing and value.
        var events = new List<(int frame, bool down)>();
        // The pressed handler asks the service for GetButtonDown on the event's action, while the
        // released handler reads the event's own GetButton. Both handlers subscribe to action 33,
        // the same action the button below is set on.
        input.SubscribeButtonPressed(e => events.Add((Time.frameCount, input.GetButtonDown(e.GetActionId()))), 33);
        input.SubscribeButtonReleased(e => events.Add((Time.frameCount, e.GetButton())), 33);

        // Values set on ReInput are only seen by the service once EngineHost.RunFrame runs.
        ReInput.SetButton(33, true);
        ReInput.SetAxis(28, -0.5f);
        EngineHost.RunFrame();
        // After the first frame there must be exactly one entry: the press, tagged with the
        // current frameCount and GetButtonDown true. The axis value of -0.5 is passed through
        // unchanged.
        Assert.Equal(new[] { (Time.frameCount, true) }, events);
        Assert.Equal(-0.5f, input.GetAxis(28));

        // In the second frame the button is still held, so GetButton stays true. GetButtonDown is
        // false because it holds only in the frame the press arrived.
        EngineHost.RunFrame();
        Assert.True(input.GetButton(33));
        Assert.False(input.GetButtonDown(33));
        ReInput.SetButton(33, false);
        EngineHost.RunFrame();
        // The release event fires in the same frame as the release, with GetButton false, and
        // GetButtonUp reports true for that frame.
        Assert.Equal((Time.frameCount, false), events.Last());
        Assert.True(input.GetButtonUp(33));
    }

    [Fact]
    public void AGearInputWithNeitherShiftKindStillSelectsFromItsStick()
    {
        var sim = Simulation.Start();
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle.Dynamics;
        var gearInput = new GearInput
        {
            enabled = true,
            hasManualPreselectorShift = false,
            hasAutomaticGearShift = false,
            gearStick = new List<BaseInputModule.SeveralInputToValue>(),
            gearShift = new BaseInputModule.InputToValue[0],
            preselectorShiftUnit = new List<BaseInputModule.InputToValue>(),
            automaticStick = new List<BaseInputModule.InputToValue> { new BaseInputModule.InputToValue("N", (int)GearboxAutomaticGear.N, 900) },
            automaticShiftUnit = new List<BaseInputModule.InputToValue>(),
            secuencialGearShiftAutomaticMode = new List<BaseInputModule.InputToValue>()
        };
        sim.Container.Inject(gearInput);
        gearInput.Init(vehicle, sim.Resolve<IInputService>());

        ReInput.SetButton(900, true);
        EngineHost.RunFrame();
        gearInput.Update();
        EngineHost.RunFrame();
        Assert.Equal(GearboxAutomaticGear.N, vehicle.GetInteriorComponent<IGearbox>().GetAutomaticMode());
    }

    [Fact]
    public void TheForkliftsSecondKeyHoldsItsIgnitionOnOnceTheEngineStarted()
    {
        var (_, vehicle) = LogSimTests.StartForklift();
        ReInput.SetButton(31, true);
        ReInput.SetButton(30, true);
        EngineHost.RunFrames(2);
        ReInput.SetButton(30, false);
        EngineHost.RunFrames(2);
        Assert.Equal(IgnitionState.On, vehicle.Dynamics.GetInteriorComponent<IIgnitionController>().KeyStatus);
        Assert.True(vehicle.Dynamics.GetInteriorComponent<IEngine>().IsWorking());
    }
}
