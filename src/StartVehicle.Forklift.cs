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
/// from these pieces: the AGX root with its perception and the operator's controls (key, throttle,
/// direction, dead man pedal, emergency stop, fork levers), the chassis (a configurable vehicle holding its AGX body, its
/// simple powertrain on two traction hinges and its brake, the direction selector (R, N, D; in N), clutch, ignition, dead man, emergency stop, engine
/// actuator and the frontal fork lifter on its four joints), its model (visual parts following
/// the physics parts, mast animators following the lift and tilt) and a camera pivot.
/// </summary>
public static partial class StartVehicle
{
    public const int ForkliftId = 14;

    private static void AddForklift(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces)
    {
        var root = Prefab("ForkliftRoot");
        root.AddComponent<UserVehicleForklift>();
        StartScene.Serialize(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
        {
            new PowerEngineOnComponentInput { enabled = true },
            new ThrotleComponentInput { enabled = true },
            new GearComponentInput { enabled = true },
            new DeadManComponentInput { enabled = true },
            new EmergencyStopInput { enabled = true },
            new ForkComponentInput { enabled = true }
        });

        var chassis = Prefab("ForkliftChassis");
        var body = Part(chassis, "Body", Vector3.zero);
        body.AddComponent<RigidBody>();
        body.AddComponent<AlgoryxVehicleRigidbody>();
        // The lane departure sensor reads a wheeled controller's front axle: the AGX body has none.
        StartPerception.AddPerception(body).laneDepartureWarningSensor.enabled = false;
        chassis.AddComponent<ConfigurableVehicle>();
        var powerTrainAGX = chassis.AddComponent<PowerTrainAGX>();
        // One torque curve and ratio for each gear of the selector: R, N, D.
        var torque = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(2f, 0.5f));
        StartScene.Serialize(powerTrainAGX, "powerTrain", new PowerTrain
        {
            IgnitionEnabled = true,
            TorqueCurves = new List<AnimationCurve> { torque, torque, torque },
            GearsRatios = new AnimationCurve(new Keyframe(0f, -2.66f), new Keyframe(1f, 0f), new Keyframe(2f, 2.66f))
        });
        powerTrainAGX.TractionAxis = new List<Constraint> { Wheel(body, "WheelLeft"), Wheel(body, "WheelRight") };
        var gearbox = chassis.AddComponent<GenericGearBox>();
        gearbox.ForwardGearCount = 1;
        gearbox.ReverseGearCount = 1;
        StartScene.Serialize(gearbox, "automaticGears", new List<GearboxAutomaticGear> { GearboxAutomaticGear.R, GearboxAutomaticGear.N, GearboxAutomaticGear.D });
        StartScene.Serialize(gearbox, "automaticGearsIndex", 1);
        // The drive axle is the braked one: one brake axis, at the torque the debug window's slider tops at.
        chassis.AddComponent<BrakeSystemAGX>().brakesList.Add(new BrakeSystemAGX.BrakeAxis { MaxBrakeTorqueConfig = 15000 });
        chassis.AddComponent<VehicleDynamics.Clutch>();
        chassis.AddComponent<GenericIgnition>();
        chassis.AddComponent<DeadMan>();
        chassis.AddComponent<EmergencyStopDevice>();
        chassis.AddComponent<LFEngineActuator>();
        var lift = chassis.AddComponent<FFLiftAGX>();
        lift.cons_lift = Joint(body, "Lift", "Prismatic");
        lift.cons_tilt = Joint(body, "Tilt", "Hinge");
        lift.cons_side = Joint(body, "Side", "Prismatic");
        lift.cons_shift = Joint(body, "Shift", "Prismatic");

        Prefab("ForkliftCameraPivot").AddComponent<CameraPivotDescritor>();
        ForkliftModel(chassis, body);

        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = ForkliftId, key = "Forklift", motorVehicle = new VehicleDatabase.DataModel.MotorVehicle(), vehicleSounds = Sounds(), hudData = StartHud.HudData(StartHud.Family.Forklift) });
        var forklift = Pieces(ForkliftId, "ForkliftRoot", "ForkliftChassis");
        forklift.cameraPivotPrefab = Piece("cameraPivot", "ForkliftCameraPivot");
        forklift.model3DPrefab = Piece("model3D", "ForkliftModel");
        pieces.motorVehiclePieceCollections.Add(forklift);
        VehicleLog.AddProbe(ForkliftState);
    }

    /// <summary>
    /// The forklift's model: the driver's camera pivots, its visual parts (chassis, back, mast
    /// columns, tines, wheels) that follow the chassis' physics parts, and the mast and hydraulics
    /// animators that follow the lift and tilt.
    /// </summary>
    private static void ForkliftModel(GameObject chassis, GameObject body)
    {
        var model = Prefab("ForkliftModel");
        var externalPivots = new GameObject("ForkliftExternalCameraPivots");
        EngineHost.MakeAsset(externalPivots);
        StartCameras.AddVehiclePivots(model, externalPivots);
        var parts = model.AddComponent<VehicleDynamics.Descriptors.Algoryx.AGXFrontForkPartsDescriptor>();
        var map = chassis.AddComponent<VehicleDynamics.Descriptors.Algoryx.ForkliftPhysics2VisualMap>();
        (parts.Chasis, map.ChasisParent) = (Part(model, "Chasis", Vector3.zero), body.transform);
        (parts.Back, map.BackParent) = (Part(model, "Back", Vector3.zero), Part(body, "BackBody", new Vector3(0f, 0f, -1f)).transform);
        (parts.ExtColumn, map.ExtColumnParent) = (Part(model, "ExtColumn", Vector3.zero), body.transform.Find("Lift"));
        (parts.IntColumn, map.IntColumnParent) = (Part(model, "IntColumn", Vector3.zero), body.transform.Find("Lift"));
        (parts.MidColumn, map.MidColumnParent) = (Part(model, "MidColumn", Vector3.zero), body.transform.Find("Lift"));
        (parts.LeftForkNail, map.LeftForkNailParent) = (Part(model, "LeftForkNail", Vector3.zero), body.transform.Find("Shift"));
        (parts.RightForkNail, map.RightForkNailParent) = (Part(model, "RightForkNail", Vector3.zero), body.transform.Find("Shift"));
        foreach (var wheel in new[] { "WheelLeft", "WheelRight" })
        {
            parts.Wheels.Add(Part(model, wheel, Vector3.zero).transform);
            map.Wheels.Add(body.transform.Find(wheel));
        }
        var mast = model.AddComponent<AGXForkliftDescriptor>();
        mast.MastAnimatorController = Part(model, "Mast", Vector3.zero).AddComponent<Animator>();
        mast.MastHydraulicsAnimatorController = Part(model, "MastHydraulics", Vector3.zero).AddComponent<Animator>();
        model.AddComponent<AGXForkliftPartsHandler>();
        model.AddComponent<LifterVehicleBehaviour>();
        model.AddComponent<ForkliftAnimationHandler>();
    }

    private static string ForkliftState(IUserVehicle vehicle)
    {
        var lifter = vehicle.Dynamics.GetInteriorComponent<ILifterAGX>();
        var powerTrain = vehicle.Dynamics.GetInteriorComponent<PowerTrainAGX>();
        if (lifter == null || powerTrain == null) return null;
        var lift = vehicle.Dynamics.GetInteriorComponent<FFLiftAGX>();
        return string.Format("lift command {0:0.00} (lift motor {1:0.00} m/s{2}), lift {7:0.00} m, tilt command {3:0.00}, wheels {4:0.00} rad/s, dead man {5}, emergency stop {6}, brake torque {8}",
            lifter.NormalizedLifterSpeedCmd, lift.cons_lift.GetComponent<TargetSpeedController>().Speed, lift.cons_lift.GetComponent<LockController>().Enable ? ", locked" : "",
            lifter.NormalizedTiltSpeedCmd, WheelSpeed(powerTrain), OnOff(vehicle.Dynamics.GetInteriorComponent<IDeadMan>().IsDead), OnOff(vehicle.Dynamics.GetInteriorComponent<IEmergencyStop>().Stopped), lift.LiftValue,
            powerTrain.GetComponent<BrakeSystemAGX>().brakesList[0].MaxBrakeTorqueConfig);
    }

    private static float WheelSpeed(PowerTrainAGX powerTrain) => powerTrain.TractionAxis[0].GetComponent<TargetSpeedController>().Speed;

    /// <summary>
    /// An AGX joint with its motor, lock and range controllers.
    /// </summary>
    private static Constraint Joint(GameObject parent, string name, string type)
    {
        var joint = Hinge(parent, name);
        joint.constraintType = type;
        joint.gameObject.AddComponent<RangeController>();
        return joint;
    }

    /// <summary>
    /// A drive wheel of 0.35 m (the powertrain's wheel radius): its hinge, free to turn, joins it to
    /// the body that it carries.
    /// </summary>
    private static Constraint Wheel(GameObject body, string name)
    {
        var joint = Hinge(body, name);
        joint.gameObject.AddComponent<AGXUnity.Collide.Cylinder>().Radius = 0.35f;
        (joint.AttachmentPair.ReferenceObject, joint.AttachmentPair.ConnectedObject) = (joint.gameObject, body);
        return joint;
    }

    private static Constraint Hinge(GameObject parent, string name)
    {
        var part = Part(parent, name, Vector3.zero);
        part.AddComponent<TargetSpeedController>();
        part.AddComponent<LockController>();
        return part.AddComponent<Constraint>();
    }
}
