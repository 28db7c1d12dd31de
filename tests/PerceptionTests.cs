// Perception: what the vehicle's observer perceives (stimuli) and the sensors that read them. The
// vehicle perception controller that owns them is not in the tree, so the tests drive them as it would.
using System.Collections.Generic;
using Perception.Awareness;
using Perception.Sensor;
using Perception.Stimulus;
using TellaDor.Services;
using UnityEngine;
using Xunit;

public class PerceptionTests
{
    private class Observer : IAwareness
    {
        public Vector3 Position { get; set; }
        public Vector3 Forward { get; set; } = Vector3.forward;
        public Vector3 Up { get; set; } = Vector3.up;
    }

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
        Simulation.Start();
        var observer = new Observer();
        var stimulus = Sight("Car", new Vector3(3, 0, -4), observer);
        Assert.Equal(5f, stimulus.distance, 3);
        Assert.Equal(new Vector3(0.6f, 0, -0.8f), stimulus.direction);
        Assert.True(stimulus.positionAngle > 0);
        Assert.True(stimulus.isVisible);
        Assert.False(stimulus.ShouldBeForgotten());

        ((Transform)stimulus.Source).position = new Vector3(0, 0, 501);
        stimulus.Update();
        Assert.True(stimulus.ShouldBeForgotten());

        var destroyed = Sight("Gone", Vector3.forward, observer);
        Object.DestroyImmediate(((Transform)destroyed.Source).gameObject);
        Assert.True(destroyed.ShouldBeForgotten());
    }

    [Fact]
    public void TheBlindSpotSensorFlagsTheSideOfNearEntitiesWithinItsAngles()
    {
        Simulation.Start();
        var observer = new Observer();
        var seen = new List<SightStimulus>
        {
            Sight("Right", new Vector3(2, 0, -2), observer),
            Sight("AheadLeft", new Vector3(-2, 0, 2), observer),
        };
        var sensor = new BlindSpotSensor { maxDistance = 5, blindSpotAngle = new Vector2(100, 170) };
        sensor.Init(seen);
        sensor.Update();
        Assert.True(sensor.detectedOnTheRight);
        Assert.False(sensor.detectedOnTheLeft);

        seen.Add(Sight("Left", new Vector3(-2, 0, -3), observer));
        sensor.Update();
        Assert.True(sensor.detectedOnTheLeft);
        Assert.True(sensor.detectedEntity);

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
        var lane = new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 1 } };
        var road = new RoadStimulus(lane, observer);
        Assert.True(road.isBridge);

        var soon = new RoadStimulus(new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 0 } }, observer);
        road.Refresh(soon);
        Assert.Same(road.lastLaneInfo, road.currentLaneInfo);

        UnityEngine.EngineHost.RunFrames(130);
        var crossing = new RoadStimulus(new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 0 }, Connector = new TSLaneConnector() }, observer);
        road.Refresh(crossing);
        Assert.True(road.startCrossing);
        Assert.NotSame(crossing.currentLaneInfo, road.currentLaneInfo);

        var after = new RoadStimulus(new LaneInfo { Lane = new TSLaneInfo { laneAuxInfoMask = 0 } }, observer);
        road.Refresh(after);
        Assert.False(road.startCrossing);
        Assert.Same(after.currentLaneInfo, road.currentLaneInfo);
        Assert.False(road.isBridge);
    }

    [Fact]
    public void TheCeilingSensorReportsOpenSkyWhenNothingIsAbove()
    {
        Simulation.Start();
        var sensor = new CeilingSensor();
        var reports = new List<bool>();
        sensor.Init(new GameObject("Vehicle"), Vector3.up);
        sensor.onCeilingChanged += reports.Add;
        sensor.OnEnable();
        Assert.Equal(new[] { false }, reports);
        Assert.True(sensor.IsOut);
    }
}
