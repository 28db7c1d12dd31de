namespace TellaDor.Services
{
    /// <summary>
    /// The fleet side of the simulator: the licences it hands out.
    /// </summary>
    public interface ISimFleetService
    {
        string AGXLicense { get; }
    }
}
