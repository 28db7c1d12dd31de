using System;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays back the user vehicle's lights in a replay.
    /// </summary>
    public class ReplayUserVehicleLightsPlayer : MonoBehaviour
    {
#pragma warning disable 67
        public event Action<DataBusObject> OnDipLights;
        public event Action<DataBusObject> OnBeamLights;
        public event Action<DataBusObject> OnFrontFogLights;
#pragma warning restore 67
    }
}
