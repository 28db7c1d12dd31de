/*
 * Marks a GameObject with its traffic vehicle Id and reports whether that Id's number is also an
 * EmergencyVehicles value.
 */
using System;
using UnityEngine;

namespace VehicleFactory
{
    public class TrafficVehicleType : MonoBehaviour
    {
        public TrafficVehicleInfo.Id VehicleInfo;
        public bool IsEmergencyVehicle()
        {
            return Enum.IsDefined(typeof(TrafficVehicleInfo.EmergencyVehicles), VehicleInfo.GetHashCode());
        }
    }
}
