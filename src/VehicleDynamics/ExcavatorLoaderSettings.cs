/*
 * Loader options: whether moving tracks block bucket opening, and whether a level cylinder is
 * used.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class ExcavatorLoaderSettings: ExcavatorSettings
    {
        public bool areTracksBlockingBucketOpening = false;
        #region PROPERTIES
        public bool usesLevelCylinder = false;
        #endregion
    }
}
