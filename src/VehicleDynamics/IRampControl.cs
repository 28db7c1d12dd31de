namespace VehicleDynamics
{
    public interface IRampControl
    {
        void Extend();
        void Retract();
    }
}
