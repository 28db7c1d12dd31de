/*
 * Reports whether the turtle mode is currently on, as one flag.
 */
namespace VehicleDynamics
{
    public interface IRabbitTurtleController
    {
        bool IsTurtle { get; }
    }
}
