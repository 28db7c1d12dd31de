namespace TellaDor.Services
{
    /// <summary>
    /// A value a driver target is set to (e.g. a range).
    /// </summary>
    public interface ITargetValue
    {
    }
}
