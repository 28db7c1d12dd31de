/*
 * Declares a hauler's brakes. Load-dump and parking brakes are on/off switches, while the service
 * brake and retarder pedal are floats; a blocked flag is included.
 */
namespace VehicleDynamics
{
    public interface IRigidFrameHaulerBrakes
    {
        bool LoadDumpBrake { get; }
        bool ParkingBrake { get; }
        bool BlockedBrakes { get; }
        float ServiceBrake { get; }
        float RetarderPedal { get; }
        void SetLoadDumpBrake(bool value);
        void SetParkingBrake(bool value);
        void SetRetarderBrake(float value);
        void SetServiceBrake(float value);
    }
}
