/*
 * Scene service that feeds the data bus. InitializeInScene only subscribes to the vehicle service
 * and declares itself ready. OnVehicleReady then caches the vehicle and its optional interior
 * parts, and Update copies their state into the shared store every frame until the exercise ends
 * or the scene is finalized. All reads, writes and subscriptions go straight through to that
 * store.
 */
using System;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The data bus of a live exercise: once the user's vehicle is ready, every frame it writes the
    /// vehicle's speed, engine, gear and pedal values for the HUD, audio and sensors to read, its
    /// key position (-1 off, 0 on, 1 start) and fuel level (0-1), a bus's doors (front, back
    /// open) and a fork lifter's lift (m), tilt (degrees) and load (kg). A vehicle without a physics controller (AGX) gives its
    /// speed, engine and gear through its components.
    /// </summary>
    public class LiveDataBusService : MonoService, IDataBusService, ISceneService
    {
        /// <summary>
        /// Optional: without it no vehicle is ever cached and Update writes nothing, yet the
        /// service still reports ready.
        /// </summary>
        [InjectOptional] private IVehicleService vehicleService = null;

        /// <summary>
        /// The one store behind every Read, Write and subscription, including the values Update
        /// writes.
        /// </summary>
        private readonly DataBusValues values = new DataBusValues();
        /// <summary>
        /// Null until the vehicle is ready and again after the exercise ends; Update does nothing
        /// while it is null.
        /// </summary>
        private IVehicle vehicle;
        private IEngine engine;
        private IGearbox gearbox;
        private IIgnitionController ignition;
        private IFuelTank fuelTank;
        private ILifterAGX lifter;
        private IDoorCollection doors;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Becomes ready at once, without waiting for the vehicle, and raises OnServiceReady inside
        /// this call, so a loader that waits for that event moves on straight away.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (vehicleService != null) vehicleService.SubscribeVehicleReady(OnVehicleReady);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Only the vehicle is cleared; the cached parts stay until the next OnVehicleReady
        /// replaces them, but Update stops at its null check before using them.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            vehicle = null;
        }

        public void FinalizeInScene()
        {
            vehicle = null;
            IsServiceReady = false;
        }

        /// <summary>
        /// Each part is looked up once here; any of them can be null for a vehicle that lacks it,
        /// which is why Update checks each one before use.
        /// </summary>
        private void OnVehicleReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
            ignition = vehicle.GetInteriorComponent<IIgnitionController>();
            fuelTank = vehicle.GetInteriorComponent<IFuelTank>();
            lifter = vehicle.GetInteriorComponent<ILifterAGX>();
            doors = vehicle.GetInteriorComponent<IDoorCollection>();
        }

        /// <summary>
        /// Writes every key each frame whether or not its value changed. Velocity, key, fuel,
        /// gearbox mode, doors and lift are written for any vehicle that has those parts.
        /// </summary>
        private void Update()
        {
            if (vehicle == null) return;
            Write(DataBusKey.Velocity, vehicle.VehicleRigidbody.SpeedInKilometersPerHour());
            // Off maps to -1, Ignite to 1, and any other state to 0.
            if (ignition != null) Write(DataBusKey.IgnitionKey, ignition.KeyStatus == IgnitionState.Off ? -1 : ignition.KeyStatus == IgnitionState.Ignite ? 1 : 0);
            if (fuelTank != null) Write(DataBusKey.FillRate, fuelTank.FillRate);
            if (gearbox != null)
            {
                Write(DataBusKey.IsAutomatic, gearbox.IsAutomatic());
                // Written as the mode's int value.
                Write(DataBusKey.AutomaticGear, (int)gearbox.GetAutomaticMode());
            }
            if (doors != null)
            {
                // Door 0 feeds the front-door key, and IsSecondaryDoorsOpen feeds the back-doors
                // key.
                Write(DataBusKey.BusFrontDoor, doors.IsOpen(0));
                Write(DataBusKey.BusBackDoors, doors.IsSecondaryDoorsOpen());
            }
            if (lifter != null)
            {
                Write(DataBusKey.Lift, lifter.LiftValue);
                Write(DataBusKey.Tilt, lifter.TiltValue);
                Write(DataBusKey.MassLoaded, lifter.MassLoaded);
            }
            // Without VehicleBase there are no physics data arrays, so RPM, running and gear come
            // from the components. The return then skips the pedal and handbrake keys, which keep
            // whatever was last written to them.
            if (vehicle.VehicleBase == null)
            {
                if (engine != null) Write(DataBusKey.RPM, engine.Rpm());
                if (engine != null) Write(DataBusKey.EngineRunning, engine.IsWorking());
                if (gearbox != null) Write(DataBusKey.Gear, gearbox.Gear());
                return;
            }
            // Raw integers from the physics data, indexed by the VehicleData and InputData
            // constants.
            int[] input = vehicle.VehicleBase.data.Get(Channel.Input);
            int[] output = vehicle.VehicleBase.data.Get(Channel.Vehicle);
            // Scaled by 1000: a raw 850000 is written as 850.
            Write(DataBusKey.RPM, output[VehicleData.EngineRpm] / 1000f);
            Write(DataBusKey.Gear, output[VehicleData.GearboxGear]);
            Write(DataBusKey.EngineRunning, output[VehicleData.EngineWorking] != 0);
            // Pedals are scaled by 10000: a raw 5000 gives 0.5 for throttle, brake or clutch.
            Write(DataBusKey.GasPedal, input[InputData.Throttle] / 10000f);
            Write(DataBusKey.BrakePedal, input[InputData.Brake] / 10000f);
            Write(DataBusKey.ClutchPedal, input[InputData.Clutch] / 10000f);
            // Any positive handbrake value counts as applied.
            Write(DataBusKey.HandBrake, input[InputData.Handbrake] > 0);
        }

        /// <summary>
        /// Pass-throughs to values, so the service and everyone holding it share the same data.
        /// </summary>
        public DataBusObject Read(DataBusKey key) => values.Read(key);
        public T Read<T>(DataBusKey key) => values.Read<T>(key);
        public bool TryRead(DataBusKey key, out DataBusObject value) => values.TryRead(key, out value);
        public bool TryRead<T>(DataBusKey key, out T value) => values.TryRead(key, out value);
        public void Write(DataBusKey key, object value) => values.Write(key, value);
        public void SubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler) => values.SubscribeOnChangeValue(key, handler);
        public void UnsubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler) => values.UnsubscribeOnChangeValue(key, handler);
        public void SubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler) => values.SubscribeOnWriteValue(key, handler);
        public void UnsubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler) => values.UnsubscribeOnWriteValue(key, handler);
    }
}
