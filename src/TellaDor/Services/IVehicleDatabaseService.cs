using System.Collections.Generic;
using VehicleDatabase;
using VehicleFactory;

namespace TellaDor.Services
{
    /// <summary>
    /// The user vehicles offered in the menus, looked up by menu key or id.
    /// </summary>
    public interface IVehicleDatabaseService : IGlobalService
    {
        List<UserVehicleHelper> UserVehicles { get; }
        VehiclePiecesCollection PiecesCollection { get; }
        UserVehicleHelper GetByMenuKey(string menuKey);
        UserVehicleHelper GetById(int id);
        string GetMenuKeyFromId(int id);
    }
}
