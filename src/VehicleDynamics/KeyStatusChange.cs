/*
 * Handler type for IIgnitionControllerWithBlocker.OnKeyStatusChange, passing the new key position.
 */
namespace VehicleDynamics
{
    public delegate void KeyStatusChange(IgnitionState keyStatus);
}
