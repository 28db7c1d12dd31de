/*
 * Serializable record of one user vehicle: its id and menu key, and flags for which load, weather
 * and driver-aid options it supports. It also holds lists of transmission types and traffic
 * obstacles, and its camera, HUD, motor and sound data.
 */
using System;
using System.Collections.Generic;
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
        public bool allowableLoadType;
        public bool longitudinalLoadPosition, lateralLoadPosition, verticalLoadPosition;
        public bool snowThickness, windDirection, windIntensity, chains;
        public bool abs, asr, esp, inclinometer, brakeAssistant;
        public bool blindSpot, speedLimiter, cruiseSpeed, parkingSensor;
        public List<string> transmissionTypes = new List<string>();
        public List<string> trafficObstacles = new List<string>();
        public VehicleCameraSettings cameraSettings;
        public HUDVehicleData hudData;
        public MotorVehicle motorVehicle;
        /// <summary>
        /// Unlike the other data objects, this one has a default instance, so it is non-null on a
        /// freshly created record.
        /// </summary>
        public HudConfigurationParameters hudConfigurationParameters = new HudConfigurationParameters();
        public VehicleSounds vehicleSounds;
    }
}
