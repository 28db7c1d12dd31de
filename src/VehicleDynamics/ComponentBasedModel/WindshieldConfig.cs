using System;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The rainy windshield shader's drops: the grid and size of the static drops and of the
    /// running ones.
    /// </summary>
    [Serializable]
    public class WindshieldConfig
    {
        public float staticDropsGrid = 1f;
        public float staticDropsSize = 1f;
        public float dynamicDropsGrid = 1f;
        public float dynamicDropSize = 1f;
    }
}
