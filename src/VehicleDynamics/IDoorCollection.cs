namespace VehicleDynamics
{
    public interface IDoorCollection
    {
        void ToogleMainDoor();
        void ToogleSecondaryDoors();
        void ToogleAll();
        bool IsAnyOpen();
        bool IsSecondaryDoorsOpen();
    }
}
