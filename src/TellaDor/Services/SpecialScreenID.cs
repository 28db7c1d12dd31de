namespace TellaDor.Services
{
    /// <summary>
    /// The screens the special screen service can show.
    /// </summary>
    public enum SpecialScreenID
    {
        PassengerCam
    }
}
