using System.Collections.Generic;
using System.Linq;

namespace VehicleDatabase
{
    /// <summary>
    /// Queries on the vehicle database that depend on the product's configuration.
    /// </summary>
    public static class VehicleDatabaseHelper
    {
        /// <summary>
        /// The keys of the vehicles the menus offer: the values of the VEHICLE_TYPE exercise
        /// parameter; none when the product has no such parameter.
        /// </summary>
        public static IEnumerable<string> GetAllMenuKeys()
        {
            var param = JALTALORMonoInstaller.Configuration?.OriginalSimParametersDB.GetParamByID("VEHICLE_TYPE");
            return param == null ? Enumerable.Empty<string>() : param.Values.Select(value => value.Value).ToList();
        }
    }
}
