namespace TellaDor.HUD
{
    /// <summary>
    /// The signal a popup button sends to the popup's callback.
    /// </summary>
    public enum DIALOG_SIGNAL
    {
        ACCEPT,
        CANCEL
    }
}
