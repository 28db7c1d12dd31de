/*
 * Describes one wheel's read-only state: its collider name, angular velocity, grounding, last
 * ground hit and ground material, combined tyre slip and normalized load.
 */
namespace VehicleDynamics.Components
{
    public interface IWheelState
    {
        string wheelColName { get; }
        float angularVelocity { get; }
        VehiclePhysics.GroundMaterial groundMaterial { get; }
        bool grounded { get; }
        VehiclePhysics.GroundMaterialHit lastGroundHit { get; }
        float combinedTireSlip { get; }
        float normalizedload { get; }
    }
}
