/*
 * Describes setting a priority mode together with swing, boom and arm values.
 */
namespace VehicleDynamics
{
    public interface IExcavatorPriorityModes
    {
        ExcavatorPriorityModes.Mode PriorityMode { get; }
        void SetPriorityMode(ExcavatorPriorityModes.Mode mode, float swing, float boom, float arm);
    }
}
