using System;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// A vehicle the user can drive: its database id and its menu key.
    /// </summary>
    [Serializable]
    public class UserVehicle
    {
        public int id;
        public string key;
        public HUDVehicleData hudData;
    }
}
