using System;
using UnityEngine;

namespace Perception
{
    /// <summary>
    /// The user vehicle's perception piece: it tells when the vehicle goes under a ceiling and out again.
    /// </summary>
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController
    {
        public event Action<bool> OnCeilingChanged;

        public bool HasCeiling { get; private set; }

        public void SetCeiling(bool hasCeiling)
        {
            if (HasCeiling == hasCeiling) return;
            HasCeiling = hasCeiling;
            OnCeilingChanged?.Invoke(hasCeiling);
        }
    }
}
