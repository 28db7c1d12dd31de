namespace TellaDor.Services
{
    /// <summary>
    /// A service that lives for the whole application and is initialized once.
    /// </summary>
    public interface IGlobalService : IService
    {
        void GlobalInitialization();
    }
}
