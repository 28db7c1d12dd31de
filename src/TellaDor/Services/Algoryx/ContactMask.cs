namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// The contact events a part asks for; the bits are combined.
    /// </summary>
    [System.Flags]
    public enum ContactMask
    {
        ENTER = 1,
        STAY = 2,
        EXIT = 4
    }
}
