/*
 * Describes a controller that toggles breakdowns by id, repairs them all and lists the current
 * ones. It raises an event when a breakdown happens and another when one is repaired.
 */
using System;

namespace VehicleDynamics.Breakdown
{
    public interface IBreakdownController
    {
        event Action<Breakdown> OnBrokendown;
        event Action<Breakdown> OnRepaired;
        void Toogle(Id id);
        void RepairAll();
        System.Collections.Generic.IEnumerable<Breakdown> GetBrokendowns();
    }
}
