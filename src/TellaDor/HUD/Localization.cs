using TellaDor.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// The HUD's texts by key, from the localisation service the GUI service was given; a key
    /// with no text, or no service yet, is its own text.
    /// </summary>
    public static class Localization
    {
        public static ILocalizationService Service { get; set; }

        public static string Get(string key)
        {
            return Service == null ? key : Service.Get(key);
        }
    }
}
