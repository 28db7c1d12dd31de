using UnityEngine;

namespace VehicleDynamics
{
    public class ExcavatorSettings: ScriptableObject
    {
        public enum IgnitionLockType
        {
            /// <summary>
            /// NoIgnition blocks starting; LockHydraulics lets the engine run but blocks tracks and
            /// implements during the fault.
            /// </summary>
            NoIgnition, LockHydraulics
        }

        #region PROPERTIES

        /// <summary>
        /// Define si el modo aguilón debe estar siempre activo
        /// </summary>
        public bool isAguilonModeAlwaysActive = false;
        /// <summary>
        /// Without power modes the RPM control uses a fixed fast idle and skips mode speed rates.
        /// </summary>
        public bool hasPowerModes = false;
        public bool hasPriorityModes = false;

        public IgnitionLockType ignitionLockType = IgnitionLockType.LockHydraulics;
        #endregion
    }
}
