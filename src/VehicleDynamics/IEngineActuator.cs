namespace VehicleDynamics
{
    /// <summary>
    /// Acts on the engine and the lifter from the operator's safety devices.
    /// </summary>
    public interface IEngineActuator
    {
    }
}
