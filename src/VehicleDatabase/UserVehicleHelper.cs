/*
 * Wraps one user vehicle, looked up by id, and exposes its data and option flags through
 * properties and methods. Init must run first. Every member reads UserVehicle, which stays null
 * until then, so reading any of them earlier throws a NullReferenceException. Each accessor reads
 * the record when called, so changes to the UserVehicle object show through without calling Init
 * again.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// These properties pass the record's fields straight through and return null when the
        /// record holds none.
        /// </summary>
        public HUDVehicleData HudData => UserVehicle.hudData;
        public MotorVehicle MotorVehicle => UserVehicle.motorVehicle;
        public HudConfigurationParameters HudConfigurationParameters => UserVehicle.hudConfigurationParameters;

        public VehicleCameraSettings CameraSettings => UserVehicle.cameraSettings;
        public string MenuKey => UserVehicle.key;

        public VehicleSounds VehicleSounds => UserVehicle.vehicleSounds;

        public void Init(UserData userData, int id)
        {
            // Calling Init again points the helper at another vehicle, and all accessors follow
            // it.
            UserVehicle = userData.userVehicles.GetById(id);
        }

        public bool IsBus()
        {
            return UserVehicle.isBus;
        }

        /// <summary>Whether the vehicle's load can be given a viscosity.</summary>
        public bool AllowableLoadViscosity() => UserVehicle.allowableLoadViscosity;

        // What the vehicle offers, so the exercise menus show only the parameters that apply to it.
        public bool AllowableLoadType() => UserVehicle.allowableLoadType;
        public bool LongitudinalLoadPosition() => UserVehicle.longitudinalLoadPosition;
        public bool LateralLoadPosition() => UserVehicle.lateralLoadPosition;
        public bool VerticalLoadPosition() => UserVehicle.verticalLoadPosition;
        /// <summary>
        /// Returns the record's own list rather than a copy, so a caller that changes it changes
        /// the vehicle data.
        /// </summary>
        public List<string> TransmissionTypeList() => UserVehicle.transmissionTypes;
        public bool HasSnowThickness() => UserVehicle.snowThickness;
        public bool HasWindDirection() => UserVehicle.windDirection;
        public bool HasWindIntensity() => UserVehicle.windIntensity;
        public bool HasChainsAvailable() => UserVehicle.chains;
        public bool ABS() => UserVehicle.abs;
        public bool ASR() => UserVehicle.asr;
        public bool ESP() => UserVehicle.esp;
        public bool Inclinometer() => UserVehicle.inclinometer;
        public bool BrakeAssistantDevice() => UserVehicle.brakeAssistant;
        public bool BlindSpotOnBoardOnBoard() => UserVehicle.blindSpot;
        public bool SpeedLimiterOnBoard() => UserVehicle.speedLimiter;
        public bool CruiseSpeedOnBoard() => UserVehicle.cruiseSpeed;
        public bool ParkingSensorOnBoard() => UserVehicle.parkingSensor;
        /// <summary>The traffic obstacles the instructor can put before the vehicle.</summary>
        public List<string> TrafficObstacles() => UserVehicle.trafficObstacles;
    }
}
