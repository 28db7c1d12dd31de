namespace TellaDor.Vehicles
{
    /// <summary>
    /// A pickup user vehicle: it can have snow chains on.
    /// </summary>
    public class UserVehiclePickup : BaseUserVehicle
    {
        public bool activeChains;
    }
}
