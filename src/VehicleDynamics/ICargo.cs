/*
 * Describes a vehicle's load: payload and fill level, a change event, the longitudinal, lateral
 * and vertical load positions, and the viscosity. It has setters for the load percentage, an
 * increment to it and each position. Viscosity can be read but not set here.
 */
using System;

namespace VehicleDynamics
{
    public interface ICargo
    {
        float Payload { get; }
        float FillLevel();
        event Action OnLoadChanged;
        Cargo.LoadPosition LongitudinalPosition { get; }
        Cargo.LoadPosition LateralPosition { get; }
        Cargo.LoadPosition VerticalPosition { get; }
        Cargo.ViscosityMode Viscosity { get; }
        void SetLoadPercentage(float percentage);
        void IncreaseLoadPercentage(float increment);
        void SetLongitudinalPosition(Cargo.LoadPosition position);
        void SetLateralPosition(Cargo.LoadPosition position);
        void SetVerticalPosition(Cargo.LoadPosition position);
    }
}
