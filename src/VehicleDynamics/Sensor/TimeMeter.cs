/*
 * Counts engine running time in unscaled seconds and keeps minutes and an HH:MM string in step
 * with it. SetVehicle resolves the engine and zeroes the time, and each Sample adds the frame's
 * delta only while the engine works.
 */
using System;
using UnityEngine;
using VehiclePhysics;
namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class TimeMeter : ISensor, IVehicleReliant
    {
        [HideInInspector] public float time = 0;
        [HideInInspector] public float timeInMinutes = 0;
        [HideInInspector] public string timeHhMm = string.Empty;
        VehicleBase vehicle;
        IEngine engine;
        public void SetVehicle(Vehicle vehicle)
        {
            engine = vehicle.GetInteriorComponent<IEngine>();
            SetTime(0);
        }

        public void Sample()
        {
            if (engine.IsWorking())
            {
                // Unscaled delta keeps counting when Time.timeScale is slowed or zero.
                SetTime(time + Time.unscaledDeltaTime);
            }
        }

        private void SetTime(float newTime)
        {
            time = newTime;
            timeInMinutes = time / 60f;
            var timeSpan = TimeSpan.FromSeconds(time);
            timeHhMm = string.Format("{0:D2}:{1:D2}", timeSpan.Hours, timeSpan.Minutes);
        }
    }
}
