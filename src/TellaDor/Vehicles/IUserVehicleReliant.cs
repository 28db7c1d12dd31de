namespace TellaDor.Vehicles
{
    /// <summary>
    /// Something on the vehicle that is handed the user's vehicle once it is spawned.
    /// </summary>
    public interface IUserVehicleReliant
    {
        void SetUserVehicle(IUserVehicle userVehicle);
    }
}
