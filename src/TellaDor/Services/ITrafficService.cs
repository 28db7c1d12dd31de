using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The road traffic around the user's vehicle.
    /// </summary>
    public interface ITrafficService : IService
    {
        /// <summary>
        /// A spot on the traffic network at the distance from the user's vehicle; null when there
        /// is none.
        /// </summary>
        void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation);

        /// <summary>
        /// The speed limit of the user's lane; infinity when none is known.
        /// </summary>
        float GetUserLaneSpeed();

        event Action<float> OnTrafficIntensityChanged;
    }
}
