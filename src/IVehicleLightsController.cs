using System;

/// <summary>
/// The user vehicle's lights controller: ready once the vehicle's lights are in place.
/// </summary>
public interface IVehicleLightsController
{
    bool IsReady { get; }
    event Action OnReady;
}
