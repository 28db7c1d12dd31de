/*
 * Extends the ScriptableUI asset with an array of TrafficVehicleInfo.Id values.
 */
using UnityEngine;
using VehicleFactory;
namespace TrainingManager
{
    [System.Serializable]
    public class ScriptableRouteUI : ScriptableUI
    {
        public TrafficVehicleInfo.Id[] trafficVehicles;
    }
}
