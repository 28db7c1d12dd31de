/*
 * Auto-speed modes: off, or cruise or retarder, each either preselected or plain.
 */
namespace VehicleDynamics
{
    public enum PreselectionAutoSpeedMode
    {
        Off,
        CruisePreselected,
        RetarderPreSelected,
        Cruise,
        Retarder
    }
}
