using System;
using System.Collections.Generic;
using System.Reflection;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The trainee station's telemetry: the user vehicle's data bus read by telemetry id. An id
    /// reads the bus key of the same name, or the key it stands for (MotorStatus the engine
    /// running, MotorRotation the rpm, GearShift the gear, DipLights and HighBeam the beam
    /// lights, RearWorkLights the back work lights, Indicators the blinkers as 1 left and 2
    /// right). Booleans read 1 or 0; a key the bus has not carried yet, or whose value is not a
    /// number, has no value. Once the vehicle is ready the station's global telemetry follows it.
    /// </summary>
    public class TelemetryService : ITelemetryService, ISceneService
    {
        private static readonly Dictionary<TelemetryId, DataBusKey> Keys = BusKeys();

        [Inject] private IDataBusService dataBus;
        [InjectOptional] private IVehicleService vehicleService;
        [InjectOptional] private GlobalTelemetryService globalTelemetry;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
#pragma warning disable 67
        public event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67

        private static Dictionary<TelemetryId, DataBusKey> BusKeys()
        {
            var keys = new Dictionary<TelemetryId, DataBusKey>();
            foreach (var field in typeof(DataBusKey).GetFields(BindingFlags.Public | BindingFlags.Static))
                if (field.GetValue(null) is DataBusKey key && Enum.TryParse(key.name, out TelemetryId id)) keys[id] = key;
            keys[TelemetryId.MotorStatus] = DataBusKey.EngineRunning;
            keys[TelemetryId.MotorRotation] = DataBusKey.RPM;
            keys[TelemetryId.GearShift] = DataBusKey.Gear;
            keys[TelemetryId.DipLights] = DataBusKey.BeamLights;
            keys[TelemetryId.HighBeam] = DataBusKey.FullBeamLights;
            keys[TelemetryId.RearWorkLights] = DataBusKey.BackWorkLights;
            return keys;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            if (vehicleService != null && globalTelemetry != null)
                vehicleService.SubscribeVehicleReady(() => globalTelemetry.Subscribe(this, vehicleService.StaticInfo.HudData));
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            globalTelemetry?.Unsubscribe(this);
            IsServiceReady = false;
        }

        public bool ExistsTelemetryInfo()
        {
            return IsServiceReady;
        }

        public bool TryGetValue(TelemetryId id, out float value)
        {
            value = 0f;
            if (id == TelemetryId.Indicators)
            {
                bool hasLeft = Read(DataBusKey.LeftBlinkerLights, out float left);
                bool hasRight = Read(DataBusKey.RightBlinkerLights, out float right);
                if (!hasLeft && !hasRight) return false;
                value = left != 0f ? 1f : right != 0f ? 2f : 0f;
                return true;
            }
            return Keys.TryGetValue(id, out DataBusKey key) && Read(key, out value);
        }

        public float GetValue(TelemetryId id)
        {
            TryGetValue(id, out float value);
            return value;
        }

        private bool Read(DataBusKey key, out float value)
        {
            value = 0f;
            if (!dataBus.TryRead(key, out DataBusObject data) || data.Value == null) return false;
            if (data.Value is bool boolValue) value = boolValue ? 1f : 0f;
            else if (data.Value is Enum || data.Value is IConvertible && !(data.Value is string)) value = Convert.ToSingle(data.Value);
            else return false;
            return true;
        }
    }
}
