/*
 * Moves the ammeter, brake pressure and diesel exhaust needles to fixed fractions of their range
 * according to the ignition key and engine state, and makes the brake pressure needle follow the
 * brake pedal. FakeNeedles holds the target positions and the percentage maths. HCOM_FakeNeedles
 * feeds it from the data bus, while HCOM_PI_FakeNeedles polls the telemetry service each frame.
 * Each move starts a new NeedleHandler.SimulatedRotation coroutine and does not stop earlier ones
 * for the same needle.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class FakeNeedles
    {
        private HDES_TP_FakeNeedles _descriptor;
        protected IInputService _inputService;
        protected ICoroutineService _coroutineService;

        /// <summary>
        /// Cached targets set in InitialState: 50% of the ammeter range and 85% of the diesel
        /// exhaust range. Each stays 0 if its needle has no pivot.
        /// </summary>
        float AmmeterMidValue;
        float DieselExhaustMidValue;

        public FakeNeedles(HDES_TP_FakeNeedles descriptor, IInputService inputService, ICoroutineService coroutineService)
        {
            this._descriptor = descriptor;
            this._inputService = inputService;
            this._coroutineService = coroutineService;
        }

        /// <summary>
        /// Sends each needle that has a pivot to value 0 and caches the mid values.
        /// </summary>
        internal void InitialState(NeedleHandler needleHandler)
        {
            if (ObjectUtil.IsNotNull(_descriptor.AmmeterNeedle.Pivot))
            {
                _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.AmmeterNeedle, ()=>0));
                AmmeterMidValue = CalculatePercentageValue(_descriptor.AmmeterNeedle, 50);
            }
            
            if (ObjectUtil.IsNotNull(_descriptor.BrakePressureNeedle.Pivot))
            {
                _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.BrakePressureNeedle, () => 0));
            } 

            if (ObjectUtil.IsNotNull(_descriptor.DieselExhaustNeedle.Pivot)) {
                _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.DieselExhaustNeedle, () => 0));
                DieselExhaustMidValue = CalculatePercentageValue(_descriptor.DieselExhaustNeedle, 85);
            }
        }

        /// <summary>
        /// With the engine on, a pedal value from 0 to 1 maps linearly onto 5% to 75% of the needle
        /// range. On a needle from 0 to 100, a pedal of 0.5 gives 0.5 × 70 + 5 = 40. With the
        /// engine off, the needle rests at 5%.
        /// </summary>
        internal void SetBrakeNeedle(float value, bool isEngineRunning, NeedleHandler needleHandler)
        {
            if (ObjectUtil.IsNotNull(_descriptor.BrakePressureNeedle.Pivot) & isEngineRunning)
            {
                AbstractHComponentDescriptor.Needle needle = _descriptor.BrakePressureNeedle;
                value = value * (CalculatePercentageValue(needle, 75) - CalculatePercentageValue(needle, 5)) + CalculatePercentageValue(needle, 5);
                _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.BrakePressureNeedle, () => value));
            }
            else if (ObjectUtil.IsNotNull(_descriptor.BrakePressureNeedle.Pivot) && !isEngineRunning)
                _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.BrakePressureNeedle, () => CalculatePercentageValue(_descriptor.BrakePressureNeedle, 5)));
        }

        /// <summary>
        /// Key above 0 sends the ammeter to its mid value, the brake needle to 5% and the exhaust
        /// needle to 85%. Key 0 with the engine off moves only the ammeter, to 33%. Key -1 returns
        /// every needle to 0 as at start. Key 0 with the engine running leaves the needles
        /// unchanged.
        /// </summary>
        internal void IndicatorsAnimation(int _keyState, bool isEngineRunning, NeedleHandler needleHandler)
        {
            if (_keyState > 0)
            {
                if (ObjectUtil.IsNotNull(_descriptor.AmmeterNeedle.Pivot))
                    _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.AmmeterNeedle, () => AmmeterMidValue));
                if (ObjectUtil.IsNotNull(_descriptor.BrakePressureNeedle.Pivot))
                    _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.BrakePressureNeedle, () => CalculatePercentageValue(_descriptor.BrakePressureNeedle, 5)));
                if (ObjectUtil.IsNotNull(_descriptor.DieselExhaustNeedle.Pivot))
                    _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.DieselExhaustNeedle, () => DieselExhaustMidValue));
            }
            else if (_keyState == 0 && !isEngineRunning)
            {
                if (ObjectUtil.IsNotNull(_descriptor.AmmeterNeedle.Pivot))
                    _coroutineService.StartCoroutine(this, needleHandler.SimulatedRotation(_descriptor.AmmeterNeedle, () => CalculatePercentageValue(_descriptor.AmmeterNeedle, 33)));
            }
            else if (_keyState == -1)
            {
                InitialState(needleHandler);
            }
        }

        /// <summary>
        /// Returns MinValue plus the given percent of the span, because dividing by the reciprocal
        /// equals multiplying by percentage/100. On a needle from 20 to 120, 50 gives 100/2 + 20 =
        /// 70. The zero check avoids computing 1/0.
        /// </summary>
        private float CalculatePercentageValue(AbstractHComponentDescriptor.Needle needle, float percentage)
        {
            if (percentage == 0)
                return needle.MinValue;

            float r = 1 / (percentage / 100);
            return ((needle.MaxValue - needle.MinValue) / r) + needle.MinValue;
        }
    }
}

namespace TellaDor.HUD
{
    /// <summary>
    /// Bus-driven host. During initialisation it creates the needle logic and a NeedleHandler and
    /// plays the initial state at once. It subscribes to brake pedal changes in addition to the
    /// base subscriptions.
    /// </summary>
    public class HCOM_FakeNeedles : GenericPanelHandler
    {
        private HDES_TP_FakeNeedles _descriptor;
        private FakeNeedles _fakeNeedles;
        protected NeedleHandler _needleHandler;

        [Inject]
        private IInputService _inputService;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_FakeNeedles)descriptor;

            base.InitializeComponent(screen, descriptor);
            _fakeNeedles = new FakeNeedles(_descriptor, _inputService, coroutineService);
            _needleHandler = new NeedleHandler(5, databus, coroutineService);
            _fakeNeedles.InitialState(_needleHandler);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.BrakePedal, SetBrakeNeedle);
        }

        /// <summary>
        /// After the base records the engine state, a started engine replays the stored ignition
        /// key (default 0) so the needles match it.
        /// </summary>
        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            base.OnEngineRunning(dataBusObject);
            if (IsEngineRunning)
                OnIgnitionKey(new DataBusObject(DataBusKey.IgnitionKey, this.GetValue<int>(DataBusKey.IgnitionKey, 0)));
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            base.OnIgnitionKey(dataBusObject);
            _fakeNeedles.IndicatorsAnimation(KeyState, IsEngineRunning, _needleHandler);
        }

        private void SetBrakeNeedle(DataBusObject dataBusObject)
        {
            _fakeNeedles.SetBrakeNeedle((float)dataBusObject.Value, IsEngineRunning, _needleHandler);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.BrakePedal, SetBrakeNeedle);
        }

        void OnDestroy()
        {
            coroutineService.StopAllCoroutines(this);
        }
    }
}

namespace TellaDor.HUD
{
    /// <summary>
    /// Telemetry-polling variant. It takes the descriptor from a component on the same GameObject
    /// rather than from the argument. Each handler returns early until Initialized is set at the
    /// end of InitializeComponent.
    /// </summary>
    public class HCOM_PI_FakeNeedles : GenericPanelHandlerPI
    {
        private HDES_TP_FakeNeedles _descriptor;
        private FakeNeedles _fakeNeedles;
        private NeedleHandler _needleHandler;

        private float _brakePedal = 0f;

        [Inject]
        private IInputService _inputService;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = GetComponent<HDES_TP_FakeNeedles>();

            base.InitializeComponent(screen, descriptor);
            _fakeNeedles = new FakeNeedles(_descriptor, _inputService, coroutineService);
            _needleHandler = new NeedleHandler(5, _telemetryService, coroutineService);
            _fakeNeedles.InitialState(_needleHandler);
            Initialized = true;
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            if (!Initialized)
                return;
            base.OnEngineRunning(isEngineRunning);
            int keyState = (int)_telemetryService.GetValue(TelemetryId.IgnitionKey);
            OnIgnitionKey(keyState);
        }

        protected override void OnIgnitionKey(int keyState)
        {
            if (!Initialized)
                return;
            base.OnIgnitionKey(keyState);
            _fakeNeedles.IndicatorsAnimation(KeyState, IsEngineRunning, _needleHandler);
        }

        protected override void Update()
        {
            if (!Initialized)
                return;
            base.Update();
            CheckBrakePedal();
        }

        /// <summary>
        /// The last pedal value is kept so the needle restarts only when telemetry reports a
        /// different value; a missing value leaves the needle as it is.
        /// </summary>
        private void CheckBrakePedal()
        {
            if (_telemetryService.TryGetValue(TelemetryId.BrakePedal, out float brakePedal))
            {
                if(_brakePedal != brakePedal)
                {
                    _brakePedal = brakePedal;
                    _fakeNeedles.SetBrakeNeedle(brakePedal, IsEngineRunning, _needleHandler);
                }
            }
        }
    }
}
