using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The tachometer's zones of the vehicle: the rpm at which its green, orange and red ranges
    /// begin.
    /// </summary>
    [Serializable]
    public class RpmSettings
    {
        public float OriginGreenRange;
        public float OriginOrangeRange;
        public float OriginRedRange;
    }
}
