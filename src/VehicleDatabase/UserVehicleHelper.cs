using TellaDor.Vehicles;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
    /// <summary>
    /// Access to one user vehicle's data in the database.
    /// </summary>
    public class UserVehicleHelper
    {
        public UserVehicle UserVehicle { get; private set; }
        public HUDVehicleData HudData => UserVehicle.hudData;
        public MotorVehicle MotorVehicle => UserVehicle.motorVehicle;
        public HudConfigurationParameters HudConfigurationParameters => UserVehicle.hudConfigurationParameters;

        public VehicleCameraSettings CameraSettings => UserVehicle.cameraSettings;
        public string MenuKey => UserVehicle.key;

        public VehicleSounds VehicleSounds => UserVehicle.vehicleSounds;

        public void Init(UserData userData, int id)
        {
            UserVehicle = userData.userVehicles.GetById(id);
        }

        public bool IsBus()
        {
            return UserVehicle.isBus;
        }

        /// <summary>Whether the vehicle's load can be given a viscosity.</summary>
        public bool AllowableLoadViscosity() => UserVehicle.allowableLoadViscosity;
    }
}
