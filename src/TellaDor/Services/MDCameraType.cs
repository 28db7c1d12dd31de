namespace TellaDor.Services
{
    /// <summary>
    /// The pools of per-display cameras: HUD overlays and game views.
    /// </summary>
    public enum MDCameraType
    {
        HUD,
        GAME,
    }
}
