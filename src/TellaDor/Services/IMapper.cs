namespace TellaDor.Services
{
    /// <summary>
    /// Turns hardware positions into input actions.
    /// </summary>
    public interface IMapper
    {
    }
}
