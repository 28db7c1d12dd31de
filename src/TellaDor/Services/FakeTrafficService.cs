using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The traffic of a product or mode without traffic: there are no vehicles and no network to
    /// place anything on.
    /// </summary>
    public class FakeTrafficService : ITrafficService
    {
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady => true;
#pragma warning disable 67
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action<float> OnTrafficIntensityChanged;
#pragma warning restore 67

        public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation)
        {
            position = null;
            rotation = null;
        }

        public float GetUserLaneSpeed() => float.PositiveInfinity;
    }
}
