using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// Whether the running engine idles (no throttle, rpm near idle) or turns above idle by the
    /// vehicle's inertia (no throttle, rpm above it).
    /// </summary>
    [Serializable]
    public class EngineIdle : ISensor, IVehicleReliant
    {
        public float idleMargin = 1.1f;
        [HideInInspector] public bool isIdling;
        [HideInInspector] public bool hasIntertia;
        VehicleBase vehicle;
        IEngine engine;

        public void SetVehicle(Vehicle vehicle)
        {
            this.vehicle = vehicle.VehicleBase;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        public void Sample()
        {
            bool noThrottle = vehicle.data.Get(Channel.Input, InputData.Throttle) <= 0;
            bool working = engine.IsWorking();
            bool nearIdle = engine.Rpm() <= engine.IdleRpm * idleMargin;
            isIdling = working && noThrottle && nearIdle;
            hasIntertia = working && noThrottle && !nearIdle;
        }
    }
}
