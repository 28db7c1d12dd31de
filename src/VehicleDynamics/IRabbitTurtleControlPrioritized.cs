/*
 * Sets the rabbit/turtle mode with a flag telling whether the change is automatic.
 */
namespace VehicleDynamics
{
    public interface IRabbitTurtleControlPrioritized
    {
        void SetMode(RabbitTurtleControl.Mode newMode, bool automatic);
    }
}
