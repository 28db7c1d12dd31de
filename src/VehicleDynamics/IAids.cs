/*
 * Describes switches for ABS, ASR, ESP and the differential lock, plus a separate ABS input flag.
 */
namespace VehicleDynamics
{
    public interface IAids
    {
        void SetAbsActive(bool active);
        void SetAbsInput(bool input);
        void SetAsrActive(bool active);
        void SetEspActive(bool active);
        void SetDifferentialLockActive(bool active);
    }
}
