/*
 * Declares a switch for a grill dryer and a query for whether the grills are drying.
 */
namespace VehicleDynamics
{
    public interface IGrillDryControl
    {
        bool GrillsAreDrying();
        void SetDryer(bool dryerEnabled);
    }
}
