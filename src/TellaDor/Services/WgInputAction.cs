namespace TellaDor.Services
{
    /// <summary>
    /// Input action ids of the vehicle sound commands: the siren and the two audio stop buttons.
    /// </summary>
    public static class WgInputAction
    {
        public const int Siren = 670;
        public const int Stop_audio = 671;
        public const int Stop_audio_alt = 672;
    }
}
