using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's dashboard placement.
    /// </summary>
    public class DashboardSettings
    {
        /// <summary>
        /// The offsets added to the configured dashboard position when the dashboard is drawn in
        /// the game view.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public float OffsetPosX;
            public float OffsetPosY;
        }
    }
}
