// Stand-in for the vehicle physics package's named data bus indices, mapped onto the slots of the
// channels they are read from (input channel 0: brake pedal 2, decelerator 4 = the clutch pedal,
// neutral request 5, cruise/idle lever 8; vehicle channel 1: kickdown 7).
namespace VehiclePhysics
{
    public static class VPDataIndex
    {
        public enum Variable
        {
            BrakePedal = 2,
            Decelerator = 4,
            Raw_Neutral = 5,
            Kickdown = 7,
            Raw_Cruise = 8
        }
    }
}
