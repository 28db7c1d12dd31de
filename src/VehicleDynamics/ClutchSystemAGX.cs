using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// The clutch of an AGX vehicle: 1 engaged, 0 released.
    /// </summary>
    public class ClutchSystemAGX : BaseVehicleComponent, IClutch
    {
        public float NormalizedClutch { get; set; } = 1f;
    }
}
