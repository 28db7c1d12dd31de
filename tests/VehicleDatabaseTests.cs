// The vehicle database lookup.
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using VehicleDatabase.DataModel;
using Xunit;

public class VehicleDatabaseTests
{
    [Fact]
    public void OnlyVehiclesOfferedInTheMenusAreListedAndFoundByKeyOrId()
    {
        var sim = Simulation.Start();
        var database = Resources.Load<DataModelManager>("VehicleDatabase");
        // Three user vehicles are added, but only TRUCK and BUS get a value in the VEHICLE_TYPE
        // parameter below, so PROTOTYPE (id 108) is the one expected to be left out of the
        // menu-backed list.
        database.userData.userVehicles.Add(new UserVehicle { id = 107, key = "TRUCK" });
        database.userData.userVehicles.Add(new UserVehicle { id = 108, key = "PROTOTYPE" });
        database.userData.userVehicles.Add(new UserVehicle { id = 109, key = "BUS" });
        var vehicleType = new ParamDefinition { Id = "VEHICLE_TYPE" };
        vehicleType.Values.Add(new ExerciseParamValue { Value = "BUS" });
        vehicleType.Values.Add(new ExerciseParamValue { Value = "TRUCK" });
        // Insert(0) puts this definition first in the parameter list, and it has to be there
        // before GlobalInitialization runs for the service to see it.
        sim.Resolve<IConfiguration>().OriginalSimParametersDB.Params.Insert(0, vehicleType);
        var vehicles = sim.Resolve<IVehicleDatabaseService>();

        vehicles.GlobalInitialization();

        // The expected order is the database's own order (107 before 109), not the parameter
        // values' order of BUS then TRUCK.
        Assert.Equal(new[] { 107, 109 }, vehicles.UserVehicles.ConvertAll(v => v.UserVehicle.id));
        Assert.Equal(109, vehicles.GetByMenuKey("BUS").UserVehicle.id);
        Assert.Null(vehicles.GetByMenuKey("PROTOTYPE"));
        Assert.Null(vehicles.GetById(108));
        // Mapping an id to its key still reaches the unlisted vehicle, while GetById and
        // GetByMenuKey both return null for it.
        Assert.Equal("PROTOTYPE", vehicles.GetMenuKeyFromId(108));
        Assert.NotNull(vehicles.PiecesCollection);
    }
}
