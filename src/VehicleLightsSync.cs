/*
 * SyncLights carries a NetworkInstanceId that names the vehicle, plus one flag per light group.
 * The class also declares three events that hand light changes on as DataBusObject values.
 */
using System;
using TellaDor.Services;
using UnityEngine.Networking;

/// <summary>
/// Replicates the user vehicle's lights; another station receives them as light events.
/// </summary>
public class VehicleLightsSync : NetworkBehaviour
{
    public struct SyncLights
    {
        /// <summary>
        /// Ties the flags to one networked vehicle, so a receiver can tell whose lights they are.
        /// </summary>
        public NetworkInstanceId instanceId;
        public bool PositionLights;
        public bool BeamLights;
        public bool FullBeamLights;
        public bool RearFogLights;
        public bool FrontFogLights;
        public bool LeftBlinkerLights;
        public bool RightBlinkerLights;
        public bool RearGearLights;
        public bool BrakeLights;
        public bool RearEmergencyLights;
        public bool RotatingLights;
        public bool WarningLights;
        public bool FrontWorkLights;
        public bool BackWorkLights;
    }

#pragma warning disable 67
    /// <summary>
    /// Only dip, beam and front fog lights have events here; the other light flags have none.
    /// </summary>
    public event Action<DataBusObject> OnDipLights;
    public event Action<DataBusObject> OnBeamLights;
    public event Action<DataBusObject> OnFrontFogLights;
#pragma warning restore 67
}
