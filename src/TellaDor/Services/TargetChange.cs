namespace TellaDor.Services
{
    /// <summary>
    /// A driver target was set.
    /// </summary>
    public delegate void TargetChange(DriverTargetService.TargetKey targetKey, ITargetValue targetValue);
}
