namespace TellaDor.Cargo
{
    /// <summary>
    /// When a pallet tells that its cargo was moved.
    /// </summary>
    public enum CargoMovedNotificationMode
    {
        Never,
        Always
    }
}
