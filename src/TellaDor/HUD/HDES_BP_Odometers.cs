/*
 * Descriptor holding two LED displays, one for distance traveled and one for the odometer.
 */
namespace TellaDor.HUD
{
    public class HDES_BP_Odometers : AbstractHComponentDescriptor
    {
        public LedBikeKilometer DistanceTraveled;
        public LedExtendedBikeKilometer Odometer;
    }
}
