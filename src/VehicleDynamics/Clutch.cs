/*
 * Holds a normalized clutch value as a freely settable property of a vehicle component.
 */
namespace VehicleDynamics
{
    using VehicleDynamics.ComponentBasedModel;

    public class Clutch : BaseVehicleComponent, IClutch
    {
        public float NormalizedClutch
        {
            get;
            set;
        }
        public Clutch() { }
    }
}
