namespace TellaDor.Services
{
    public interface ILocalizationService : IService
    {
        string Get(string key);
    }
}
