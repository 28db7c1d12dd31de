// The motorbike input modules held by EveryInputController, set on the spawned user vehicle and fed through Rewired.
using Rewired;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehiclePhysics;
using Xunit;

public class MotorbikeInputTests
{
    [Fact]
    public void EveryInputControllerDrivesTheVehicleWithItsEnabledModules()
    {
        var sim = Simulation.Start();
        // Three frames let the user vehicle spawn before it is fetched from the vehicle service.
        EngineHost.RunFrames(3);
        var root = (BaseUserVehicle)sim.Resolve<IVehicleService>().MainVehicle;
        var controller = (VPVehicleController)root.Dynamics.VehicleBase;

        var input = new GameObject("EveryInput").AddComponent<EveryInputController>();
        // The threshold module reads Rewired action 27 and writes the Clutch axis of the input
        // channel once the reading passes 0.2.
        input.thresholdAxisInput = new ThresholdAxisInput { enabled = true, inputActionId = 27, axisId = InputData.Clutch, threshold = 0.2f };
        sim.Container.Inject(input);
        input.SetUserVehicle(root);

        // A reading of 0.1 is under the threshold, so the clutch stays 0. A reading of 0.5 is
        // written as 5000, which is the reading times 10000 and not rescaled from the threshold.
        ReInput.SetAxis(27, 0.1f);
        EngineHost.RunFrames(3);
        Assert.Equal(0, controller.data.Get(Channel.Input, InputData.Clutch));

        ReInput.SetAxis(27, 0.5f);
        EngineHost.RunFrames(3);
        Assert.Equal(5000, controller.data.Get(Channel.Input, InputData.Clutch));
    }
}
