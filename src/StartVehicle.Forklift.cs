using System.Collections.Generic;
using AGXUnity;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehicleDynamics.Input;
using VehicleFactory;

/// <summary>
/// The forklift, an AGX (LogSim) vehicle: the LogSim product's user vehicle factory assembles it
/// from these pieces: the AGX root with its perception, the chassis (a configurable vehicle holding its AGX body, its
/// simple powertrain on two traction hinges, the direction selector (R, N, D; in N), clutch, ignition, dead man, emergency stop, engine
/// actuator and the frontal fork lifter on its four joints), the shared model and a camera pivot.
/// </summary>
public static partial class StartVehicle
{
    public const int ForkliftId = 14;

    private static void AddForklift(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces)
    {
        var root = Prefab("ForkliftRoot");
        root.AddComponent<AlgoryxUserVehicle>();
        AddPerception(root);

        var chassis = Prefab("ForkliftChassis");
        var body = Part(chassis, "Body", Vector3.zero);
        body.AddComponent<RigidBody>();
        body.AddComponent<AlgoryxVehicleRigidbody>();
        chassis.AddComponent<ConfigurableVehicle>();
        var powerTrainAGX = chassis.AddComponent<PowerTrainAGX>();
        // One torque curve and ratio for each gear of the selector: R, N, D.
        var torque = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(2f, 0.5f));
        StartScene.Serialize(powerTrainAGX, "powerTrain", new PowerTrain
        {
            TorqueCurves = new List<AnimationCurve> { torque, torque, torque },
            GearsRatios = new AnimationCurve(new Keyframe(0f, -2.66f), new Keyframe(1f, 0f), new Keyframe(2f, 2.66f))
        });
        powerTrainAGX.TractionAxis = new List<Constraint> { Joint(chassis, "WheelLeft", "Hinge"), Joint(chassis, "WheelRight", "Hinge") };
        var gearbox = chassis.AddComponent<GenericGearBox>();
        gearbox.ForwardGearCount = 1;
        gearbox.ReverseGearCount = 1;
        StartScene.Serialize(gearbox, "automaticGears", new List<GearboxAutomaticGear> { GearboxAutomaticGear.R, GearboxAutomaticGear.N, GearboxAutomaticGear.D });
        StartScene.Serialize(gearbox, "automaticGearsIndex", 1);
        chassis.AddComponent<VehicleDynamics.Clutch>();
        chassis.AddComponent<GenericIgnition>();
        chassis.AddComponent<DeadMan>();
        chassis.AddComponent<EmergencyStopDevice>();
        chassis.AddComponent<LFEngineActuator>();
        var lift = chassis.AddComponent<FFLiftAGX>();
        lift.cons_lift = Joint(chassis, "Lift", "Prismatic");
        lift.cons_tilt = Joint(chassis, "Tilt", "Hinge");
        lift.cons_side = Joint(chassis, "Side", "Prismatic");
        lift.cons_shift = Joint(chassis, "Shift", "Prismatic");

        Prefab("ForkliftCameraPivot").AddComponent<CameraPivotDescritor>();

        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = ForkliftId, key = "Forklift", motorVehicle = new VehicleDatabase.DataModel.MotorVehicle(), vehicleSounds = Sounds() });
        var forklift = Pieces(ForkliftId, "ForkliftRoot", "ForkliftChassis");
        forklift.cameraPivotPrefab = Piece("cameraPivot", "ForkliftCameraPivot");
        pieces.motorVehiclePieceCollections.Add(forklift);
    }

    /// <summary>
    /// An AGX joint with its motor, lock and range controllers.
    /// </summary>
    private static Constraint Joint(GameObject parent, string name, string type)
    {
        var part = Part(parent, name, Vector3.zero);
        var joint = part.AddComponent<Constraint>();
        joint.constraintType = type;
        part.AddComponent<TargetSpeedController>();
        part.AddComponent<LockController>();
        part.AddComponent<RangeController>();
        return joint;
    }
}
