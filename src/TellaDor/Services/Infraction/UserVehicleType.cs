namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// The user vehicle's weight class, which sets how many wheels off the road make an offroad
    /// infraction.
    /// </summary>
    public enum UserVehicleType
    {
        Light,
        Medium,
        Heavy
    }
}
