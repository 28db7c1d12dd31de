using System;
using TellaDor.Vehicles;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// A vehicle the user can drive: its database id, its menu key and its sounds.
    /// </summary>
    [Serializable]
    public class UserVehicle
    {
        public int id;
        public string key;
        public bool isBus;
        public bool allowableLoadViscosity;
        public VehicleCameraSettings cameraSettings;
        public HUDVehicleData hudData;
        public MotorVehicle motorVehicle;
        public HudConfigurationParameters hudConfigurationParameters = new HudConfigurationParameters();
        public VehicleSounds vehicleSounds;
    }
}
