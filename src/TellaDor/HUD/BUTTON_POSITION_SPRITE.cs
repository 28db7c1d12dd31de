namespace TellaDor.HUD
{
    /// <summary>
    /// Where a button sits in its list, which chooses its sprite.
    /// </summary>
    public enum BUTTON_POSITION_SPRITE
    {
        ALONE,
        FIRST,
        LAST
    }
}
