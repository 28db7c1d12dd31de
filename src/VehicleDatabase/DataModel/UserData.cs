using System;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The user-side part of the vehicle database.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public UserVehicleCollection userVehicles = new UserVehicleCollection();
    }
}
