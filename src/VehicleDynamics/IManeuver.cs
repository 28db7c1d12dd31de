/*
 * Declares a force driven by a float input, giving its raw magnitude and resulting vector.
 */
namespace VehicleDynamics
{
    public interface IManeuver
    {
        float Input { get; }
        float RawForce { get; }
        UnityEngine.Vector3 ResultForce { get; }
        void SetInput(float input);
    }
}
