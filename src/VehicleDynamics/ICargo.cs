using System;

namespace VehicleDynamics
{
    public interface ICargo
    {
        float Payload { get; }
        float FillLevel();
        event Action OnLoadChanged;
        void SetLoadPercentage(float percentage);
        void IncreaseLoadPercentage(float increment);
        void SetLongitudinalPosition(Cargo.LoadPosition position);
        void SetLateralPosition(Cargo.LoadPosition position);
        void SetVerticalPosition(Cargo.LoadPosition position);
    }
}
