// The transfer box: a requested range is engaged only when the vehicle is slow and in neutral, after the box's delay.
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehiclePhysics;
using Xunit;

/// <summary>
/// Builds a bare vehicle with a generic gearbox and a transfer box component, then requests the
/// high range and watches when it engages. The gearbox's private automatic gears are set to P and
/// N, so shifting to mode 1 selects N. Until then the request waits; in N it engages after the
/// box's delay, sets the centre differential's ratio and changes input channel 4 on the data bus.
/// </summary>
public class TransferBoxTests
{
    [Fact]
    public void ARequestedRangeEngagesInNeutralAfterTheDelayAndNeutralIsWrittenToTheBus()
    {
        var sim = Simulation.Start();
        var physics = new GameObject("Car4x4");
        var controller = physics.AddComponent<VPVehicleController>();
        var vehicle = physics.AddComponent<Vehicle>();
        var gearbox = physics.AddComponent<GenericGearBox>();
        typeof(GenericGearBox).GetField("automaticGears", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(gearbox, new System.Collections.Generic.List<GearboxAutomaticGear> { GearboxAutomaticGear.P, GearboxAutomaticGear.N });
        var transferBox = physics.AddComponent<TransferBoxNeutralComponent>();
        // Injects every component on the object; one frame later the vehicle is initialised with
        // the controller.
        sim.Container.InjectGameObject(physics);
        EngineHost.RunFrame();
        vehicle.Init(controller);
        Assert.Equal(10000, controller.data.Get(Channel.Input, 4));
        int engaged = 0;
        vehicle.GetInteriorComponent<ITransferBox>().OnTransferBoxEngaged += () => engaged++;

        transferBox.SetGearsRatio(2.5f, TransferBoxInput.InputType.HIGH);
        // Three hundred frames in P leave the request pending and the centre ratio at 1.
        EngineHost.RunFrames(300);
        Assert.Equal(0, engaged);
        Assert.Equal(1f, controller.centerDifferential.gearRatio);

        gearbox.ShiftAutomaticMode(1);
        // Within 260 frames in N it engages once and the ratio becomes the requested 2.5.
        EngineHost.RunFrames(260);
        Assert.Equal(1, engaged);
        Assert.Equal(2.5f, controller.centerDifferential.gearRatio);
        Assert.Equal((int)TransferBoxInput.InputType.HIGH, transferBox.TransferBoxEngaged);
        Assert.Equal(0, controller.data.Get(Channel.Input, 4));
    }
}
