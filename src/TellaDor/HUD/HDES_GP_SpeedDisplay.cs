namespace TellaDor.HUD
{
    /// <summary>
    /// Speed shown as a number with its unit.
    /// </summary>
    public class HDES_GP_SpeedDisplay : AbstractHComponentDescriptor
    {
        public UnitsDisplay velocity;
    }
}
