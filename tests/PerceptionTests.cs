// Perception: what the vehicle's observer perceives (stimuli) and the sensors that read them, and the
// user vehicle's perception controller that runs its sensors on the car.
using System.Collections.Generic;
using Perception;
using Perception.Awareness;
using Perception.Sensor;
using Perception.Stimulus;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

public class PerceptionTests
{
    private class Observer : IAwareness
    {
        public Vector3 Position { get; set; }
        public Vector3 Forward { get; set; } = Vector3.forward;
        public Vector3 Up { get; set; } = Vector3.up;
    }

    /// <summary>
    /// Builds a throwaway target at the given position and calls Update once, so distance,
    /// direction, angle and visibility are already measured when the test reads them.
    /// </summary>
    private static SightStimulus Sight(string name, Vector3 position, IAwareness observer)
    {
        var target = new GameObject(name).transform;
        target.position = position;
        var stimulus = new SightStimulus(target, observer);
        stimulus.Update();
        return stimulus;
    }

    [Fact]
    public void ASightStimulusMeasuresTheTargetFromTheObserverAndIsForgottenFarAwayOrDestroyed()
    {
        // Every test starts a fresh simulation, so objects and subscriptions from earlier tests do
        // not leak into this one.
        Simulation.Start();
        var observer = new Observer();
        var stimulus = Sight("Car", new Vector3(3, 0, -4), observer);
        // The target sits at (3, 0, -4) and the observer is at the origin, so the distance is
        // sqrt(9 + 16) = 5.
        Assert.Equal(5f, stimulus.distance, 3);
        // The direction is the offset divided by the distance: (3, 0, -4) / 5 = (0.6, 0, -0.8).
        Assert.Equal(new Vector3(0.6f, 0, -0.8f), stimulus.direction);
        Assert.True(stimulus.positionAngle > 0);
        Assert.True(stimulus.isVisible);
        Assert.False(stimulus.ShouldBeForgotten());

        ((Transform)stimulus.Source).position = new Vector3(0, 0, 501);
        stimulus.Update();
        Assert.True(stimulus.ShouldBeForgotten());

        var destroyed = Sight("Gone", Vector3.forward, observer);
        // DestroyImmediate removes the target within this frame, so the stimulus must be
        // forgettable even though Update was never called after the destruction.
        Object.DestroyImmediate(((Transform)destroyed.Source).gameObject);
        Assert.True(destroyed.ShouldBeForgotten());
    }

    [Fact]
    public void TheBlindSpotSensorFlagsTheSideOfNearEntitiesWithinItsAngles()
    {
        Simulation.Start();
        var observer = new Observer();
        // The sensor holds this list itself, so later Add and Clear calls change what it sees
        // without calling Init again.
        var seen = new List<SightStimulus>
        {
            Sight("Right", new Vector3(2, 0, -2), observer),
            Sight("AheadLeft", new Vector3(-2, 0, 2), observer),
        };
        // The sensor counts an entity within 5 m whose angle from the observer's forward lies
        // between 100° and 170°.
        var sensor = new BlindSpotSensor { maxDistance = 5, blindSpotAngle = new Vector2(100, 170) };
        sensor.Init(seen);
        // (2, 0, -2) is about 2.8 m away at 135° on the right, so it counts; (-2, 0, 2) is at 45°,
        // outside the angles, so the left stays clear.
        sensor.Update();
        Assert.True(sensor.detectedOnTheRight);
        Assert.False(sensor.detectedOnTheLeft);

        // (-2, 0, -3) is about 3.6 m away at roughly 146° on the left, so the next Update flags
        // the left side as well.
        seen.Add(Sight("Left", new Vector3(-2, 0, -3), observer));
        sensor.Update();
        Assert.True(sensor.detectedOnTheLeft);
        Assert.True(sensor.detectedEntity);

        // With the sensor disabled, Update must keep the previous flags, so clearing the list
        // still leaves detectedEntity true.
        sensor.enabled = false;
        seen.Clear();
        sensor.Update();
        Assert.True(sensor.detectedEntity);
    }

    [Fact]
    public void ARoadReportReplacesTheLaneOnlyTwoSecondsAfterTheLastAndAConnectorStartsACrossing()
    {
        Simulation.Start();
        var observer = new Observer();
        // An aux-info mask of 1 is what marks this lane as a bridge, which the constructor reports
        // through isBridge.
        var lane = new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 1 } };
        var road = new RoadStimulus(lane, observer);
        Assert.True(road.isBridge);

        var soon = new RoadStimulus(new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 0 } }, observer);
        // A report that arrives right after the first one must not replace the lane, so the last
        // and current lane stay the same object.
        road.Refresh(soon);
        Assert.Same(road.lastLaneInfo, road.currentLaneInfo);

        // Runs enough frames to pass the two-second wait the test name gives before the next
        // report can replace the lane.
        UnityEngine.EngineHost.RunFrames(130);
        var crossing = new RoadStimulus(new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 0 }, Connector = new TSLaneConnector() }, observer);
        // A lane that has a connector starts a crossing, and the road keeps its current lane
        // instead of taking the connector's.
        road.Refresh(crossing);
        Assert.True(road.startCrossing);
        Assert.NotSame(crossing.currentLaneInfo, road.currentLaneInfo);

        var after = new RoadStimulus(new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 0 } }, observer);
        // The next ordinary lane ends the crossing and is taken as current, and because its mask
        // is 0 the road is no longer a bridge.
        road.Refresh(after);
        Assert.False(road.startCrossing);
        Assert.Same(after.currentLaneInfo, road.currentLaneInfo);
        Assert.False(road.isBridge);
    }

    /// <summary>A tunnel's roof (tagged as a ceiling zone) 4 m above the car.</summary>
    internal static GameObject Tunnel(Simulation sim)
    {
        // The "T_Tunel" tag, not the collider alone, is what makes the perception count this
        // object as a ceiling.
        var roof = new GameObject("TunnelRoof") { tag = "T_Tunel" };
        roof.transform.position = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleTransform.Transform.position + new Vector3(0, 4, 0);
        // A 12 × 1 × 40 m box centred 4 m above the car covers the car from above.
        roof.AddComponent<BoxCollider>().size = new Vector3(12, 1, 40);
        return roof;
    }

    [Fact]
    public void UnderATunnelsRoofTheCarReportsACeilingAndOpenSkyOnceItIsGone()
    {
        var sim = Simulation.Start();
        // The event list records every change of the ceiling state, so the final assertion also
        // checks that no extra events fire.
        var perception = sim.Resolve<IVehicleService>().MainVehicle.PerceptionController;
        var heard = new List<bool>();
        perception.OnCeilingChanged += heard.Add;
        // An untagged collider 8 m overhead must not count as a roof, so the car stays unroofed
        // and raises no event.
        new GameObject("Bridge").AddComponent<BoxCollider>().transform.position = new Vector3(0, 8, 0);
        // Ceiling checks need many frames to settle, so each state change is followed by 320
        // frames.
        EngineHost.RunFrames(320);
        Assert.False(perception.IsRoofed);

        var roof = Tunnel(sim);
        EngineHost.RunFrames(320);
        Assert.True(perception.IsRoofed);
        Object.Destroy(roof);
        EngineHost.RunFrames(320);
        Assert.False(perception.IsRoofed);
        // Only the two changes are reported, roofed and then open sky; the starting unroofed state
        // raises no event.
        Assert.Equal(new[] { true, false }, heard);
    }

    /// <summary>An entity with the tag whose collider enters the car's perception trigger, placed relative to the car's body.</summary>
    internal static GameObject Perceive(Simulation sim, Tags tag, Vector3 offset)
    {
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle;
        var entity = new GameObject(tag.ToString());
        entity.AddComponent<MultiTag>().AddTag(tag);
        // TransformPoint reads the offset in the car's local space, so (0, 0, 10) is 10 m ahead of
        // the car wherever it faces.
        entity.transform.position = vehicle.Dynamics.VehicleTransform.Transform.TransformPoint(offset);
        ((VehiclePerceptionController)vehicle.PerceptionController).SendMessage("OnTriggerEnter", entity.AddComponent<BoxCollider>());
        return entity;
    }

    /// <summary>A ground of that material under the whole car, a centimetre above the road, which its wheels find in the next step.</summary>
    internal static void SetWheelGround(Simulation sim, string material)
    {
        var body = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleTransform.Transform;
        // Reuses one named ground across calls, so a later call changes the material under the car
        // instead of stacking new grounds.
        var ground = GameObject.Find("WheelGround") ?? new GameObject("WheelGround") { layer = LayerMask.NameToLayer("P_Ground") };
        var box = ground.GetComponent<BoxCollider>() ?? ground.AddComponent<BoxCollider>();
        box.sharedMaterial = StartGrounds.Material(material);
        // The box is 0.1 m tall and centred 0.04 m below the body, so its top is 0.05 − 0.04 =
        // 0.01 m above it.
        box.center = body.position + new Vector3(0, -0.04f, 0);
        box.size = new Vector3(4, 0.1f, 8);
    }

    [Fact]
    public void TheCarsParkingSensorSwitchesOnInReverseWithTheEngineRunningAndOffOutOfIt()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle;
        var perception = vehicle.PerceptionController;
        var heard = new List<bool>();
        perception.OnParkingSensorActivated += heard.Add;
        var selector = vehicle.Dynamics.GetInteriorComponent<IGearbox>();
        sim.StartDriving();

        // Reverse with the engine running turns the sensor on; with nothing behind the car, the
        // reported distance is positive infinity.
        selector.SetAutomaticMode((int)GearboxAutomaticGear.R);
        EngineHost.RunFrames(10);
        Assert.True(perception.IsParkingSensorActivated);
        Assert.Equal(float.PositiveInfinity, perception.DistanceDetectedInParkingSensor);
        // Leaving reverse for drive switches the sensor off, and the event list shows exactly one
        // on and one off.
        selector.SetAutomaticMode((int)GearboxAutomaticGear.D);
        EngineHost.RunFrames(10);
        Assert.False(perception.IsParkingSensorActivated);
        Assert.Equal(new[] { true, false }, heard);
    }

    [Fact]
    public void TheCarSeesTaggedEntitiesByAngleDistanceAndTimeAndItsBlindSpotsBySide()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var perception = sim.Resolve<IVehicleService>().MainVehicle.PerceptionController;
        var crusher = new List<Tags> { Tags.MineCrusher };
        // The crusher is placed 10 m straight ahead, which is 0° from the car's forward.
        var ahead = Perceive(sim, Tags.MineCrusher, new Vector3(0, 0, 10));
        EngineHost.RunFrames(1);
        // An angle range of 0–180° with both distances at 12 m includes the crusher at 10 m.
        Assert.True(perception.HasEntitiesOfTypesAround(crusher, new Vector2(0, 180), 12, 12));
        // With both distances at 8 m the crusher at 10 m is out of range.
        Assert.False(perception.HasEntitiesOfTypesAround(crusher, new Vector2(0, 180), 8, 8));
        // An angle range starting at 90° excludes an entity straight ahead.
        Assert.False(perception.HasEntitiesOfTypesAround(crusher, new Vector2(90, 180), 12, 12));
        // The extra argument is a time the entity must have been seen for, and one frame after
        // entering is not enough.
        Assert.False(perception.HasEntitiesOfTypesAround(crusher, new Vector2(0, 180), 12, 12, 1f));
        Assert.False(perception.HasEntitiesOfTypesAround(new List<Tags> { Tags.Cone }, new Vector2(0, 180), 12, 12));
        EngineHost.RunFrames(60);
        // After 60 more frames the crusher meets the one-second requirement, and because it is
        // ahead it is in neither blind spot.
        Assert.True(perception.HasEntitiesOfTypesAround(crusher, new Vector2(0, 180), 12, 12, 1f));
        Assert.False(perception.IsEntityInBlindSpotOnTheLeft || perception.IsEntityInBlindSpotOnTheRight);

        // (-2, 0, -2) puts the stopped vehicle behind and to the left of the car, so only the left
        // blind spot is set.
        var left = Perceive(sim, Tags.VehicleStoppedOnRoad, new Vector3(-2, 0, -2));
        EngineHost.RunFrames(1);
        Assert.True(perception.IsEntityInBlindSpotOnTheLeft);
        Assert.False(perception.IsEntityInBlindSpotOnTheRight);
        ((VehiclePerceptionController)perception).SendMessage("OnTriggerExit", left.GetComponent<Collider>());
        ((VehiclePerceptionController)perception).SendMessage("OnTriggerExit", ahead.GetComponent<Collider>());
        // After the trigger-exit messages, both entities leave the perceived set within one frame.
        EngineHost.RunFrames(1);
        Assert.False(perception.IsEntityInBlindSpotOnTheLeft);
        Assert.False(perception.HasEntitiesOfTypesAround(crusher, new Vector2(0, 180), 12, 12));
    }

    [Fact]
    public void NearAnExpansionJointTheCarReportsItsWheelsGoingOnAndOffIt()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var perception = sim.Resolve<IVehicleService>().MainVehicle.PerceptionController;
        var heard = new List<bool>();
        perception.OnExpansionJointSensorActivated += heard.Add;
        // The joint ground material alone raises no event, because no joint entity has been
        // perceived yet.
        SetWheelGround(sim, "ExpansionJoint");
        EngineHost.RunFrames(2);
        Assert.Empty(heard);

        // With the joint perceived, the wheels already on joint ground raise true, Asphalt raises
        // false, the joint again raises true, and destroying the joint raises false.
        var joint = Perceive(sim, Tags.ExpansionJoint, new Vector3(0, 0, 1));
        EngineHost.RunFrames(2);
        SetWheelGround(sim, "Asphalt");
        EngineHost.RunFrames(2);
        SetWheelGround(sim, "ExpansionJoint");
        EngineHost.RunFrames(2);
        Object.Destroy(joint);
        EngineHost.RunFrames(2);
        // Each transition is reported once, so two frames after each change are enough for exactly
        // four events.
        Assert.Equal(new[] { true, false, true, false }, heard);
    }

    [Fact]
    public void OnAnEscapeLaneTheCarReportsDeceleratingOnceUntilItLeavesTheLane()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle;
        // Subscribes on the braking-area sensor itself, which the perception controller exposes as
        // a field.
        var sensor = ((VehiclePerceptionController)vehicle.PerceptionController).brakingAreaSensor;
        var heard = new List<bool>();
        sensor.OnVehicleDecelerating += heard.Add;
        var lane = Perceive(sim, Tags.EscapeLane, new Vector3(0, 0, 1));
        // The lane must be observable as a rigid-body contact before the car's body can be
        // reported entering it.
        lane.AddComponent<RigidBodyObservable>();
        EngineHost.RunFrames(1);
        var body = vehicle.Dynamics.VehicleBase.GetComponent<BoxCollider>();

        SetWheelGround(sim, "Escape Lane");
        lane.SendMessage("OnTriggerEnter", body);
        // Three frames on the escape lane raise only one true event, so the deceleration report
        // does not repeat while the car stays there.
        EngineHost.RunFrames(3);
        Assert.Equal(new[] { true }, heard);
        // Leaving the lane's trigger ends the report with a single false event.
        lane.SendMessage("OnTriggerExit", body);
        EngineHost.RunFrames(1);
        Assert.Equal(new[] { true, false }, heard);
    }
}
