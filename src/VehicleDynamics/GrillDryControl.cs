/*
 * Keeps a single drying flag: SetDryer stores it and GrillsAreDrying returns it, with no timing or
 * vehicle link, and SetVehiclePhysics takes no action.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class GrillDryControl : MonoBehaviour, IGrillDryControl
    {
        #region ENUMS
        #endregion

        #region EVENTS
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Starts false, so the grills report not drying until SetDryer(true) is called.
        /// </summary>
        bool _isDrying = false;
        #endregion
        #region OVERWRITTEN
        #endregion

        #region MONOBEHAVIOUR_CALLS
        #endregion
        #region PUBLIC_METHODS
        public bool GrillsAreDrying()
        {
            return _isDrying;
        }
        #endregion

        public void SetDryer(bool dryerEnabled)
        {
            _isDrying = dryerEnabled;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
        }
    }
}
