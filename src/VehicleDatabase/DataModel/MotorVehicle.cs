using System;
using VehicleDynamics;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The motor vehicle of a user vehicle in the database: its serialized settings.
    /// </summary>
    [Serializable]
    public class MotorVehicle
    {
        public SerializedSettings SerializedSettings = new SerializedSettings();
    }
}
