/*
 * A custom performance chart that logs three channels each frame: the yaw rate from the rigidbody,
 * the vehicle speed and the steering angle of the first wheel. SetupChannels must run before
 * RecordData, because it creates the channel fields.
 */
using EdyCommonTools;
using UnityEngine;
using VehiclePhysics;

public class RalleriaDiagnosticsChart : PerformanceChart
{
    private DataLogger.Channel angularSpeed; // Top-left
    private DataLogger.Channel speed; // Top-right
    private DataLogger.Channel wheel; // Bottom-left

    public override string Title()
    {
        return "Ralleria Diagnosis";
    }

    public override void SetupChannels()
    {
        angularSpeed = dataLogger.NewChannel("Angular Speed", GColor.yellow, 8);
        angularSpeed.scale = 3;
        angularSpeed.valueFormat = "0.0 rad/s";

        speed = dataLogger.NewChannel("Speed", GColor.cyan, 4);
        // The scale grows as max speed drops: a maxSpeed of 50 gives 0.1, so top speed plots at 5
        // chart units.
        speed.scale = 1 / reference.maxSpeed * 5.0f;
        speed.valueFormat = "0.0 m/s";

        wheel = dataLogger.NewChannel("Wheel", GColor.red, 0);
        wheel.valueFormat = "0.0 º";
        wheel.scale = 0.02f;
    }

    public override void RecordData()
    {
        var angular = vehicle.cachedRigidbody.angularVelocity.y;
        angularSpeed.Write(angular);

        var vehicleData = vehicle.data.Get(Channel.Vehicle);
        var metersPerSecond = vehicleData[VehicleData.Speed] / 1000f;
        speed.Write(metersPerSecond);

        var state = vehicle.wheelState[0];
        wheel.Write(state.steerAngle);
    }
}
