/*
 * Describes reading and setting a backhoe loader's seat position.
 */
namespace VehicleDynamics
{
    public interface IBackhoeLoader
    {
        BackhoeLoader.SeatPositionType SeatPosition { get; }
        void SetSeatPosition(BackhoeLoader.SeatPositionType position);
    }
}
