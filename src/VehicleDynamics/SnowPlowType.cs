/*
 * The two snow plow shapes a snow plow can report: wedge and plow.
 */
namespace VehicleDynamics
{
    public enum SnowPlowType
    {
        Wedge,
        Plow
    }
}
