using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// The vehicle's breakdowns: each one it offers can be toggled, broken down and repaired
    /// again, or all repaired at once; its listeners (tyres, gears, panels) hear each change.
    /// </summary>
    public class BreakdownController : MonoBehaviour, IBreakdownController
    {
        public List<Id> breakdowns = new List<Id>();

        private Dictionary<Id, Breakdown> states;

        public event Action<Breakdown> OnBrokendown;
        public event Action<Breakdown> OnRepaired;

        private Dictionary<Id, Breakdown> States => states ?? (states = breakdowns.Distinct().ToDictionary(id => id, id => new Breakdown(id)));

        /// <summary>
        /// A breakdown the vehicle does not offer is ignored.
        /// </summary>
        public void Toogle(Id id)
        {
            if (!States.TryGetValue(id, out var breakdown)) return;
            breakdown.IsBrokenDown = !breakdown.IsBrokenDown;
            if (breakdown.IsBrokenDown) OnBrokendown?.Invoke(breakdown);
            else OnRepaired?.Invoke(breakdown);
        }

        public void RepairAll()
        {
            foreach (var breakdown in States.Values.Where(b => b.IsBrokenDown))
            {
                breakdown.IsBrokenDown = false;
                OnRepaired?.Invoke(breakdown);
            }
        }

        public IEnumerable<Breakdown> GetBrokendowns() => States.Values;
    }
}
