namespace TellaDor.Services
{
    /// <summary>
    /// Button action ids of the keyboard keys that open the debug tools and the main menu.
    /// </summary>
    public static class TellaDorInputs
    {
        public const int KeyPadAsterisk = 720;
        public const int F11 = 721;
        public const int TellaDorMainMenu = 722;
    }
}
