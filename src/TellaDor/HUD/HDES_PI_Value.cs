namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor event button: the action id it sends and, for a toggle, how long it is held
    /// before the event is sent again (0 sends on click).
    /// </summary>
    public class HDES_PI_Value : AbstractHComponentDescriptor
    {
        public int actionId;
        public float pressedTime;
    }
}
