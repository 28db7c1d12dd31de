using System.Collections.Generic;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The user vehicles in stored order, looked up by id.
    /// </summary>
    public class UserVehicleCollection : List<UserVehicle>
    {
        public UserVehicle GetById(int id)
        {
            return Find(vehicle => vehicle.id == id);
        }
    }
}
