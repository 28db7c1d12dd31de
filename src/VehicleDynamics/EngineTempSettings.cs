using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The engine temperature scale of the vehicle: its lowest temperature and the one at which
    /// the engine breaks down.
    /// </summary>
    [Serializable]
    public class EngineTempSettings
    {
        public float minTemp;
        public float breakdownTemp;
    }
}
