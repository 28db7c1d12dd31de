/*
 * Declares, inside a UNet network behaviour, the struct that carries a traffic vehicle's light
 * values. It holds one float per light group and the spotlight's on/off state.
 */
using UnityEngine.Networking;

/// <summary>
/// Replicates a traffic vehicle's lights.
/// </summary>
public class TrafficVehicleLightSync : NetworkBehaviour
{
    public struct SyncTrafficVehicleLights
    {
        public float PositionLights;
        public float BrakeLights;
        public float LeftBlinkerLights;
        public float RightBlinkerLights;
        public float EmergencyLights;
        public bool spotLightStatus;
    }
}
