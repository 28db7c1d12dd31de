/*
 * Contract for switching the front, rear and longitudinal differential locks on or off.
 */
namespace VehicleDynamics
{
    public interface IDifferentialLock
    {
        void SetFronLockActive(bool active);
        void SetRearLockActive(bool active);
        void SetLongLockActive(bool active);
    }
}
