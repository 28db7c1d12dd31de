/*
 * Declares a rabbit/turtle speed mode that callers can read and set.
 */
namespace VehicleDynamics
{
    public interface IRabbitTurtleControl
    {
        RabbitTurtleControl.Mode CurrentMode { get; }
        void SetMode(RabbitTurtleControl.Mode newMode);
    }
}
