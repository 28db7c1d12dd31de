using System;
using TellaDor.Services.Infraction;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// A user vehicle's HUD configuration in the database: its weight class.
    /// </summary>
    [Serializable]
    public class HudConfigurationParameters
    {
        public UserVehicleType UserVehicleType;
    }
}
