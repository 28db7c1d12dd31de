using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The cargo piece of a vehicle. A machine with more than one load space (a backhoe loader's
    /// front and rear buckets) reconfigures it to the active one.
    /// </summary>
    public class CargoManager : MonoBehaviour
    {
        /// <summary>
        /// A load space: where the cargo sits and how much it holds.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public Transform anchor;
            public float capacity;
        }

        public Settings settings = new Settings();

        /// <summary>
        /// Share of the capacity that is loaded, 0 to 1.
        /// </summary>
        public float LoadPercentage { get; private set; }

        /// <summary>
        /// Moves the cargo to another load space.
        /// </summary>
        public void Reconfigure(Settings newSettings)
        {
            settings = newSettings;
            if (newSettings.anchor != null) transform.SetParent(newSettings.anchor, false);
        }

        /// <summary>
        /// Drops the whole load at once.
        /// </summary>
        public void EmptySuddenly()
        {
            LoadPercentage = 0f;
        }
    }
}
