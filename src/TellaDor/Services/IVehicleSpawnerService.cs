namespace TellaDor.Services
{
    /// <summary>
    /// Places the user vehicle at a spawn point of the circuit or at a distance along it.
    /// </summary>
    public interface IVehicleSpawnerService : IService
    {
        void RequestSpawnAt(int index);
        void NetRequestSpawnAtDistance(float distance);
    }
}
