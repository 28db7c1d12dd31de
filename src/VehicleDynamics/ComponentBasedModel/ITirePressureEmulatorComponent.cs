namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The cab's automatic tyre inflation system: on/off, the pressure preset, load and standby.
    /// </summary>
    public interface ITirePressureEmulatorComponent
    {
        void SetEnableSystem(bool enableSystem);
        void SetInput(TirePressureEmulatorComponent.TirePressureType tirePressureType);
        void SetInflationLoad(bool load);
        void SetInflationStandBy(bool standBy);
    }
}
