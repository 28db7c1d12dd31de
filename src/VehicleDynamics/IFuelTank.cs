/*
 * Declares a fuel tank's readings and commands. It reports consumption and CO2 both now and as
 * means, in several units, along with level, capacity, range and fill rate. It also offers fill
 * controls, level-band checks and an event for reaching reserve.
 */
using System;

namespace VehicleDynamics
{
    public interface IFuelTank
    {
        /// <summary>
        /// A parameterless Action, so subscribers learn only that reserve was reached and must
        /// query Quantity or Range for the level.
        /// </summary>
        event Action OnReserve;
        float FuelRate { get; }
        bool SufficientSpeed { get; }
        bool SufficientMeanSpeed { get; }
        float Consumption { get; }
        float ConsumptionInKmPerLiter { get; }
        float ConsumptionInLitersPerHour { get; }
        float DeltaConsumption { get; }
        float AccumulatedConsumption { get; }
        float EmissionsCo2 { get; }
        float AccumulateEmissionsCo2InKg { get; }
        float MeanConsumption { get; }
        float MeanConsumptionInKmPerLiter { get; }
        float MeanConsumptionLitersPerHour { get; }
        float EmissionsInGramsPerKm { get; }
        float MeanEmissionsInGramsPerKm { get; }
        float Capacity { get; }
        float Quantity { get; }
        float FillRate { get; }
        float Range { get; }
        void SetFull();
        void SetEmpty();
        void SetFillRate(float rate);
        bool IsFull();
        bool IsEmpty();
        bool IsFine();
        bool IsReserve();
        bool IsMedium();
    }
}
