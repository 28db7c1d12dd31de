using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services
{
    /// <summary>
    /// The user vehicle's adherence on icy adherent ground: on while the modifier is applied,
    /// off when it goes.
    /// </summary>
    public class PhysicAdherenceManager : MonoBehaviour
    {
        private IVehicleService vehicleService;

        public void Init(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public void BadAdherence()
        {
            enabled = true;
        }

        public void OriginalAdhenrence()
        {
            enabled = false;
        }
    }
}
