using System;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// The student vehicle's lights as another station receives them.
/// </summary>
public class VehicleLightsSync : MonoBehaviour
{
#pragma warning disable 67
    public event Action<DataBusObject> OnDipLights;
    public event Action<DataBusObject> OnBeamLights;
    public event Action<DataBusObject> OnFrontFogLights;
#pragma warning restore 67
}
