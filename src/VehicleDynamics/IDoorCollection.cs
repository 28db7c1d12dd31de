/*
 * Describes a vehicle's doors: toggling the main, secondary or all doors, open queries, blocking
 * by index, and finding the door closest to a position.
 */
namespace VehicleDynamics
{
    public interface IDoorCollection
    {
        void ToogleMainDoor();
        void ToogleSecondaryDoors();
        void ToogleAll();
        bool IsAnyOpen();
        bool IsSecondaryDoorsOpen();
        bool IsOpen(int index);
        void Block(int index);
        void Unblock(int index);
        void GetClosestDoor(UnityEngine.Vector3 position, out int index, out Door door);
    }
}
