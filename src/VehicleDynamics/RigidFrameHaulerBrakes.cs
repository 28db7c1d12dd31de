/*
 * Manages a rigid-frame hauler's parking, load-dump, service and retarder brakes on a
 * diesel-electric vehicle, along with the gearbox and ignition blocking that depend on them.
 * Setters record pedal and switch states and write analog values to the vehicle's input bus, while
 * Update turns the switch states into the physics switches. Engaging the parking or load-dump
 * brake at speed latches BlockedBrakes, which keeps both switches off until both brakes are
 * released. SetVehiclePhysics and SetVehicle must both run before Update or any setter that
 * touches the bus.
 */
using VehiclePhysics.Specialized;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class RigidFrameHaulerBrakes : IRigidFrameHaulerBrakes, IVehiclePhysicsReliant, IVehicleReliant
    {
        public bool LoadDumpBrake { get; private set; }
        public bool ParkingBrake { get; private set; }
        public bool BlockedBrakes { get; private set; }
        public float ServiceBrake { get; private set; }

        public float RetarderPedal { get; private set; }

        private VPDieselElectricController VPvehicle;
        private IGearbox gearbox;
        private IIgnitionControllerWithBlocker ignitionController;

        private bool isGearboxBlocked;

        /// <summary>
        /// Set for a single Update when either brake is engaged, so the speed check in
        /// ResolveParkingBrakesBlocking only catches the moment of engagement.
        /// </summary>
        private bool anyParkingBrakeJustPressed;

        private float initialFrontBrakesTorque;
        private float initialRearBrakesTorque;
        private float initialMaxServiceToRetarderInput;

        public void SetLoadDumpBrake(bool value)
        {
            if (LoadDumpBrake != value)
            {
                LoadDumpBrake = value;
                anyParkingBrakeJustPressed = value;
            }
        }

        public void SetParkingBrake(bool value)
        {
            if (ParkingBrake != value)
            {
                ParkingBrake = value;
                anyParkingBrakeJustPressed = value;

                VPvehicle.data.Set(Channel.Input, (int)InputData.Input19, ParkingBrake ? 10000 : 0);
            }
        }

        public void SetRetarderBrake(float value)
        {
            RetarderPedal = value;
            // The retarder pedal is routed to the front-brake input slot, converted with a factor
            // of 10000.
            VPvehicle.data.Set(Channel.Input, (int)InputData.FrontBrake, RetarderPedal.Float2ODBII(10000f));
        }

        /// <summary>
        /// When auto-brake conditions hold, the rear brake is forced to full (10000) and
        /// ServiceBrake keeps its previous value, so the property can differ from what the bus
        /// receives.
        /// </summary>
        public void SetServiceBrake(float value)
        {
            if (!AutoBrakeEnable())
            {
                ServiceBrake = value;
                VPvehicle.data.Set(Channel.Input, (int)InputData.RearBrake, ServiceBrake.Float2ODBII(10000f));
            }
            else
            {
                 VPvehicle.data.Set(Channel.Input, (int)InputData.RearBrake, 10000);

            }
        }
        public void Update()
        {
            // The gearbox check runs first, so it reacts to the switch states set by the previous
            // Update's parking-brake resolution.
            ResolveGearBoxBlocking();
            ResolveParkingBrakesBlocking();
        }

        public void SetVehicle(Vehicle vehicle)
        {
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
            // Points the vehicle input's brake bus at the rear-brake slot, the same one
            // SetServiceBrake writes to.
            vehicle.GetInteriorComponent<IVehicleInput>().SetBrakeBusChannel(InputData.RearBrake);
            ignitionController = vehicle.GetInteriorComponent<IIgnitionControllerWithBlocker>();

            // ParkingBrake starts false, so ignition stays blocked until the parking brake is
            // applied.
            ignitionController.SetBlocked(this, !ParkingBrake);
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = (VPDieselElectricController)vehiclebase;

            initialFrontBrakesTorque = VPvehicle.frontServiceBrakeTorque;
            initialRearBrakesTorque = VPvehicle.rearServiceBrakeTorque;
            initialMaxServiceToRetarderInput = VPvehicle.maxServiceToRetarderInput;
        }

        /// <summary>
        /// Calls gearbox.SetBlocked only on transitions, not every frame.
        /// </summary>
        private void ResolveGearBoxBlocking()
        {
            if ((VPvehicle.loadDumpBrakeSwitch || VPvehicle.parkingBrakeSwitch) && !isGearboxBlocked)
            {
                isGearboxBlocked = true;
                gearbox.SetBlocked(isGearboxBlocked);
            }
            else if (!VPvehicle.loadDumpBrakeSwitch && !VPvehicle.parkingBrakeSwitch && isGearboxBlocked)
            {
                isGearboxBlocked = false;
                gearbox.SetBlocked(isGearboxBlocked);
            }
        }

        private void ResolveParkingBrakesBlocking()
        {
            // e.g. applying the parking brake at 2 speed units latches the block; releasing only
            // the parking brake while load-dump is still on keeps it latched.
            if (anyParkingBrakeJustPressed && VPvehicle.speed > 0.1f)
                BlockedBrakes = true;
            else if (!ParkingBrake && !LoadDumpBrake && BlockedBrakes)
                BlockedBrakes = false;

            VPvehicle.parkingBrakeSwitch = ParkingBrake && !BlockedBrakes;
            VPvehicle.loadDumpBrakeSwitch = LoadDumpBrake && !BlockedBrakes;

            // Ignition is allowed only with the parking brake applied and the brakes not latched.
            ignitionController.SetBlocked(this, BlockedBrakes || !ParkingBrake);

            anyParkingBrakeJustPressed = false;
        }

        /// <summary>
        /// Auto-brake requires near standstill (below 0.5), a gearbox mode other than N, throttle
        /// at or below 10% of the 10000 bus scale, and auto-speed mode off.
        /// </summary>
        private bool AutoBrakeEnable()
        {
            return VPvehicle.speed < 0.5f && gearbox.GetAutomaticMode() != GearboxAutomaticGear.N &&
                   VPvehicle.data.Get(Channel.Input, (int)InputData.Throttle) / 10000f <= 0.1f &&
                   VPvehicle.autoSpeedMode == VPDieselElectricController.AutoSpeedMode.Off;
        }

    }

    }
