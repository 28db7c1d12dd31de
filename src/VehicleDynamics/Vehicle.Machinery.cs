using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    /// <summary>
    /// The machinery side of the vehicle: the parts its physics controller, its hydraulic controls
    /// and its excavator settings call for; they join its plain interior parts.
    /// </summary>
    public partial class Vehicle
    {
        [SerializeField] private ExcavatorSettings excavatorSettings;

        /// <summary>
        /// Each part is added before the next is made, since the later ones look the earlier ones
        /// up (the speed limiter the dumper). The backhoe loader is made once its arms are set up,
        /// as it takes the backhoe out of use.
        /// </summary>
        private void AddMachinery(VehicleBase vehicleBase)
        {
            AddPart(WheelLoader.CreateIfWheelLoader(this));
            AddPart(Dumper.CreateIfDumper(this));
            AddPart(Stabilizers.CreateIfVehicleHasStabilizers(this));
            AddPart(Ripper.CreateIfRipper(this));
            AddPart(MachineryBlade.CreateIfMachineryBlade(this));
            if (vehicleBase.GetComponent<MotorGraderControl>() != null) AddPart(new Motograder());
            if (vehicleBase is VPBulldozerController) AddPart(new Bulldozer());
            if (vehicleBase is VPTrackedVehicleController) AddPart(new Tracks());
            if (vehicleBase is VPHydraulicTrackedVehicleController) AddPart(new HydraulicTracks());
            AddExcavator(vehicleBase);
            if (vehicleBase is VPDieselElectricController) AddHaulTruck();
        }

        private void AddExcavator(VehicleBase vehicleBase)
        {
            if (excavatorSettings == null) return;
            if (excavatorSettings is ExcavatorLoaderSettings loaderSettings) AddPart(new ExcavatorOpenableBucket(loaderSettings));
            else if (excavatorSettings is ExcavatorBackhoeSettings backhoeSettings)
                AddPart(vehicleBase.GetComponent<ExcavatorControl>() != null ? new ExcavatorSideshiftBackhoe(backhoeSettings) : new ExcavatorBackhoe(backhoeSettings));
            AddPart(new ExcavatorIgnitionFailure(GetInteriorComponent<IExcavator>(), excavatorSettings));
            AddPart(new HeavyLoadMode());
            if (excavatorSettings.hasPowerModes) AddPart(new HydraulicRPMControl(excavatorSettings));
            if (excavatorSettings.hasPriorityModes) AddPart(new ExcavatorPriorityModes());
        }

        /// <summary>
        /// The diesel-electric haul truck: its ignition first, as the gearbox and the brakes block
        /// it, then its selector, brakes, speed modes and speed limiter.
        /// </summary>
        private void AddHaulTruck()
        {
            AddPart(new ElectricEnginelIgnitionController());
            AddPart(new ElectricEngineGearboxController());
            AddPart(new RigidFrameHaulerBrakes());
            AddPart(new AutoSpeedMode());
            AddPart(new SafetySpeedLimiter(GetInteriorComponent<IDumper>()));
        }

        private void AddPart(object part)
        {
            if (part == null) return;
            interiorComponents.Add(part);
            interiorObjects.Add(part);
        }
    }
}
