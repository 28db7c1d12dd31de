// The wheels' ground as the physics stand-in finds it under them on the circuit (its road, gravel verge
// and expansion joint), read by the truck's off-road check, the wheel sounds and the expansion-joint sensor.
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class WheelGroundTests
{
    [Fact]
    public void TheTruckSteeredOntoTheGravelVergeIsOffRoadAndRollsOnEarth()
    {
        var sim = Simulation.Start(("VEHICLE_TYPE", "Truck"));
        EngineHost.RunFrames(3);
        var truck = sim.Resolve<IVehicleService>().MainVehicle;
        var offroad = truck.Dynamics.GetInteriorComponent<OffroadController>();
        var body = truck.Dynamics.VehicleTransform.Transform;
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Assert.False(offroad.IsOffroad);
        Assert.Equal("Asphalt", AkSoundEngine.Switches[(truck.Model3D, "Rolling")]);

        ReInput.SetAxis(28, -0.6f);
        // Steers at -0.6 until the body is 4 units below VergeX on x, for at most 500 frames. If
        // the loop runs out, the assertions below fail rather than the test hanging.
        for (int frame = 0; frame < 500 && body.position.x > StartGrounds.VergeX - 4f; frame++) EngineHost.RunFrame();
        Assert.True(offroad.IsOffroad);
        // Wheel 0 must report the gravel material, and the Rolling switch on the model must change
        // from Asphalt to Earth.
        Assert.Equal(StartGrounds.Gravel, truck.Dynamics.VehicleBase.wheelState[0].groundMaterial.physicMaterial.name);
        Assert.Equal("Earth", AkSoundEngine.Switches[(truck.Model3D, "Rolling")]);
    }

    [Fact]
    public void TheCarsWheelsCrossingTheCircuitsExpansionJointBumpInAndOut()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var car = sim.Resolve<IVehicleService>().MainVehicle;
        var heard = new List<bool>();
        car.PerceptionController.OnExpansionJointSensorActivated += heard.Add;
        var body = car.Dynamics.VehicleTransform.Transform;
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        // Drives forward until the body is 5 units past the joint's z, for at most 1000 frames.
        for (int frame = 0; frame < 1000 && body.position.z < StartGrounds.ExpansionJointZ + 5f; frame++) EngineHost.RunFrame();
        // The wheels must produce two in/out pairs in order, both as sensor events and as Joint
        // sound events.
        Assert.Equal(new[] { true, false, true, false }, heard);
        Assert.Equal(new[] { "Joint_In", "Joint_Out", "Joint_In", "Joint_Out" }, AkSoundEngine.EventsOn(car.Model3D).FindAll(e => e.StartsWith("Joint")));
        Assert.Equal("Rodadura_Asfalto", AkSoundEngine.Switches[(car.Model3D, "Rodadura")]);
    }
}
