using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A load space of a machine: the settings the cargo takes when it is anchored here.
    /// </summary>
    public class CargoAnchorSwitcher : MonoBehaviour
    {
        public CargoManager.Settings settings = new CargoManager.Settings();

        /// <summary>
        /// Takes the cargo into this load space.
        /// </summary>
        public void Anchor(CargoManager cargoManager)
        {
            if (settings.anchor == null) settings.anchor = transform;
            cargoManager.Reconfigure(settings);
        }

        /// <summary>
        /// Lets the cargo go: it is emptied, since this space no longer holds it.
        /// </summary>
        public void Release(CargoManager cargoManager)
        {
            cargoManager.EmptySuddenly();
        }
    }
}
