// The kinematic fork of the forklift, set on the vehicle's pose at each spawn and moved
// by its inputs within its limits; pallets and obstacles reported by its pallet controller.
using UnityEngine;
using VehicleDynamics;
using Xunit;

/// <summary>
/// Checks the kinematic fork. It ignores lift input until the vehicle spawns, stops at its limits,
/// and will not lower onto an obstacle below.
/// </summary>
public class ForkTests
{
    [Fact]
    public void TheForkLiftsWithinItsLimitsOnceSpawnedAndAnObstacleBelowStopsItLowering()
    {
        var sim = Simulation.Start();
        var forkGo = new GameObject("Fork");
        // Components added to an inactive object do not run Awake until it is activated, so the
        // values set through Machines.Set are already in place.
        forkGo.SetActive(false);
        var physicsFork = new GameObject("PhysicsFork");
        physicsFork.transform.SetParent(forkGo.transform, false);
        physicsFork.AddComponent<Rigidbody>();
        physicsFork.AddComponent<ForkPalletController>();
        var fork = forkGo.AddComponent<Fork>();
        Machines.Set(fork, "liftSpeed", 1f);
        Machines.Set(fork, "maxLiftLimit", 0.5f);
        Machines.Set(fork, "minLiftLimit", -0.5f);
        forkGo.SetActive(true);
        sim.Container.InjectGameObject(forkGo);

        fork.SetLiftInput(1f);
        EngineHost.RunFrames(5);
        // Before any spawn, lift input leaves Lift at 0.
        Assert.Equal(0f, fork.Lift);

        sim.Resolve<TellaDor.Services.IVehicleSpawnerService>().RequestSpawnAt(1);
        EngineHost.RunFrames(100);
        Assert.False(fork.IsLifting);
        // After spawning, 100 frames of upward input bring Lift to between 0.9 and 1, and LiftInCm
        // to just under maxLiftLimit 0.5. IsLifting is false by then.
        Assert.InRange(fork.Lift, 0.9f, 1f);
        Assert.InRange(fork.LiftInCm, 0.45f, 0.5f);

        var floor = new GameObject("Floor").AddComponent<BoxCollider>();
        // The ForkPalletController receives a floor contact whose normal points up, meaning
        // something lies below the fork.
        physicsFork.SendMessage("OnCollisionEnter", new Collision(floor, Vector3.zero, Vector3.zero,
            new ContactPoint(Vector3.zero, Vector3.up, null, floor, 0f)));
        // With the obstacle below, a downward input gives no movement, while an upward input still
        // moves the fork UP.
        fork.SetLiftInput(-1f);
        Assert.False(fork.IsMoving());
        fork.SetLiftInput(1f);
        Assert.True(fork.IsMoving());
        Assert.Equal(Movement.UP, fork.GetMovement());
    }
}

// The AGX forklift's visual parts follow its physics bodies and its mast animators are
// scrubbed to the lifter's lift and tilt, as the vehicle service runs the forklift's behaviours.
public class ForkliftBehaviourTests
{
    [Fact]
    public void TheVisualForkliftTakesThePoseOfItsPhysicsBodies()
    {
        var (_, vehicle) = LogSimTests.StartForklift();
        var map = vehicle.GetComponentInVehicle<VehicleDynamics.Descriptors.Algoryx.ForkliftPhysics2VisualMap>();
        var parts = vehicle.GetComponentInVehicle<VehicleDynamics.Descriptors.Algoryx.AGXFrontForkPartsDescriptor>();

        // Moving the physics nail and turning a physics wheel show, one frame later, the visual
        // parts copying the pose.
        map.LeftForkNailParent.position = new Vector3(1f, 2f, 3f);
        map.Wheels[0].rotation = Quaternion.Euler(30f, 0f, 0f);
        EngineHost.RunFrame();

        Assert.Equal(new Vector3(1f, 2f, 3f), parts.LeftForkNail.transform.position);
        Assert.Equal(30f, parts.Wheels[0].eulerAngles.x, 3);
        // This forklift has no outer left fork nail, so that part stays null.
        Assert.Null(parts.OuterLeftForkNail);
    }

    [Fact]
    public void TheMastAnimatorsStopAndTakeTheLiftAndTheTiltMappedFromItsRange()
    {
        var (_, vehicle) = LogSimTests.StartForklift();
        var descriptor = vehicle.GetComponentInVehicle<AGXForkliftDescriptor>();
        EngineHost.RunFrame();

        // Once the mast animator's speed is held at 0, its clip is positioned by normalized time
        // instead of being played.
        Assert.Equal(0f, descriptor.MastAnimatorController.speed);
        Assert.Equal(0f, descriptor.MastAnimatorController.GetCurrentAnimatorStateInfo(0).normalizedTime);
        Assert.Equal(11f / 17f, descriptor.MastHydraulicsAnimatorController.GetCurrentAnimatorStateInfo(0).normalizedTime, 4);
    }
}
