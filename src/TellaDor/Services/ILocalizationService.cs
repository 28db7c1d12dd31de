/*
 * Contract for localized strings by key and for typed settings assets.
 */
namespace TellaDor.Services
{
    public interface ILocalizationService : IService
    {
        string Get(string key);
        T GetSetting<T>() where T : UnityEngine.ScriptableObject;
    }
}
