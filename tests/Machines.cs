// Test helper: a machine as its pieces would hold it (a root with the vehicle, a physics child with the
// physics controller and the machine's controls), set up by the vehicle around its controller; and a
// running engine of the engine area's kind.
using System;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

public static class Machines
{
    public static (Vehicle vehicle, T controller) Build<T>(Action<GameObject> physics = null, ExcavatorSettings settings = null) where T : VehicleBase
    {
        var root = new GameObject("Machine");
        root.AddComponent<TestEngine>();
        var vehicle = root.AddComponent<Vehicle>();
        if (settings != null) typeof(Vehicle).GetField("excavatorSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(vehicle, settings);
        var body = new GameObject("Physics");
        body.SetActive(false);
        body.transform.SetParent(root.transform, false);
        body.AddComponent<Rigidbody>();
        var controller = body.AddComponent<T>();
        physics?.Invoke(body);
        body.SetActive(true);
        vehicle.Init(controller);
        return (vehicle, controller);
    }

    public static VPWheelCollider Wheel(GameObject physics, string name)
    {
        var wheel = new GameObject(name);
        wheel.transform.SetParent(physics.transform, false);
        return wheel.AddComponent<VPWheelCollider>();
    }

    /// <summary>Sets a field of the target by name, public or private, declared on its type or a base type.</summary>
    public static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (info != null) { info.SetValue(target, value); return; }
        }
        throw new System.ArgumentException(field);
    }
}

/// <summary>A running engine, as the engine area's interior component reports it.</summary>
public class TestEngine : MonoBehaviour, IEngine
{
    public bool working = true;
    public float rpm = 1000f;

    public float IdleRpm => 800f;
    public float MinRpm => 800f;
    public float MaxRpm => 2000f;
    public bool CanStall => false;
    public float Rpm() => rpm;
    public float Torque() => 0f;
    public float Power() => 0f;
    public bool IsStalled() => false;
    public bool IsWorking() => working;
    public float EngineLoad() => 0f;
    public float GetEngineFuelRate() => 0f;
    public void BlockFuelFlow(bool isBlocked) { }
    public void SetFuelRatio(float ratio) { }
}

/// <summary>The driver's pedals as the vehicle input area's interior component keeps them.</summary>
public class TestVehicleInput : MonoBehaviour, IVehicleInput
{
    public int brakeBusChannel;

    public bool IsTrailerBrake => false;
    public void SetClutchPedal(float value) { }
    public void SetHiddenBrake(float value) { }
    public void SetBrakeBusChannel(int channel) => brakeBusChannel = channel;
    public float Throttle() => 0f;
    public float ClutchPedal() => 0f;
    public float Brake() => 0f;
    public bool IsBraking() => false;
    public bool IsHandbrake() => false;
    public int RetarderPosition() => 0;
    public int KeyState() => 0;
}
