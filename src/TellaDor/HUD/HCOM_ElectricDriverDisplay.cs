/*
 * Shows trip data on four text fields: odometer, distance travelled, average velocity and travel
 * time. Values arrive as databus change events. Each handler casts the payload to float and passes
 * it to SetTextValue or SetTimeTextValue. Those either format the value through a DriverDisplay or
 * blank the field, depending on engine, key and animation state. DisplayIndicators and
 * ForceDisplayIndicators re-read the latest bus values and replay them through the same handlers,
 * so a redraw and a live update take the same path. Subscriptions are paired between
 * SubscribeToBus and UnsubscribeToBus.
 */
using TellaDor.Services.Telemetry;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_ElectricDriverDisplay : GenericPanelHandler
    {
        #region Variables

        private HDES_ElectricDriverDisplay _descriptor;

        /// <summary>
        /// Formats values into the Text fields; a new one is created on every InitializeComponent
        /// call.
        /// </summary>
        private DriverDisplay _driverDisplay;

        /// <summary>
        /// Last bool received on the SufficientMeanSpeed key; a payload of any other type leaves it
        /// unchanged.
        /// </summary>
        private bool _sufficientMeanSpeed;

        private const float DEFAULT_ZERO = 0.0f;

        #endregion

        /// <summary>
        /// The descriptor and formatter are assigned before base.InitializeComponent runs, so they
        /// are already set for any handler reached from it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricDriverDisplay) descriptor;
            _driverDisplay = new DriverDisplay();
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        #region Databus

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // Each key subscribed here has a matching unsubscribe in UnsubscribeToBus with the
            // same handler, so a new key has to be added in both places.
            databus.SubscribeOnChangeValue(DataBusKey.Odometer, OnOdometer);
            databus.SubscribeOnChangeValue(DataBusKey.DistanceTraveled, OnDistanceTraveled);
            databus.SubscribeOnChangeValue(DataBusKey.AverageVelocity, OnAverageVelocity);
            databus.SubscribeOnChangeValue(DataBusKey.TimeTravelInSeconds, OnTimeTravelInSeconds);
            databus.SubscribeOnChangeValue(DataBusKey.SufficientMeanSpeed, OnSufficientMeanSpeed);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.Odometer, OnOdometer);
            databus.UnsubscribeOnChangeValue(DataBusKey.DistanceTraveled, OnDistanceTraveled);
            databus.UnsubscribeOnChangeValue(DataBusKey.AverageVelocity, OnAverageVelocity);
            databus.UnsubscribeOnChangeValue(DataBusKey.TimeTravelInSeconds, OnTimeTravelInSeconds);
            databus.UnsubscribeOnChangeValue(DataBusKey.SufficientMeanSpeed, OnSufficientMeanSpeed);
        }

        #endregion

        #region Indicators Display Handler

        protected override void DisplayIndicators(bool state)
        {
            SetDatabusValues(state);
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetDatabusValues(state);
        }

        /// <summary>
        /// Each key is read with GetValue, with DEFAULT_ZERO as the fallback, and wrapped in a
        /// DataBusObject so the bus handlers can be reused as they are.
        /// </summary>
        private void SetDatabusValues(bool state)
        {
            OnOdometer(
                new DataBusObject(DataBusKey.Odometer, GetValue(DataBusKey.Odometer, DEFAULT_ZERO)));
            OnDistanceTraveled(new DataBusObject(DataBusKey.DistanceTraveled,
                GetValue(DataBusKey.DistanceTraveled, DEFAULT_ZERO)));
            OnAverageVelocity(new DataBusObject(DataBusKey.AverageVelocity,
                GetValue(DataBusKey.AverageVelocity, DEFAULT_ZERO)));
            OnTimeTravelInSeconds(new DataBusObject(DataBusKey.TimeTravelInSeconds,
                GetValue(DataBusKey.TimeTravelInSeconds, DEFAULT_ZERO)));
        }

        #endregion

        #region Actions

        private void SetTextValue(Text text, float value)
        {
            if (ObjectUtil.IsNull(text)) return;
            // The value shows when the engine runs, during the initial animation, or with the key
            // at 0. For example, engine off, key -1 and no animation blanks the field, while
            // engine off with key 0 shows the formatted value.
            if (IsEngineRunning || IsInitialAnimation || (KeyState == 0 && !IsEngineRunning))
                _driverDisplay.SetKilometersTextValue(text,
                    value);
            else
                _driverDisplay.ShutOffDisplay(text);
        }

        private void SetTimeTextValue(Text text, float value)
        {
            if (ObjectUtil.IsNull(text)) return;

            // Same gate as SetTextValue, but the value is formatted as a time instead of
            // kilometres.
            if (IsEngineRunning || IsInitialAnimation || (KeyState == 0 && !IsEngineRunning))
                _driverDisplay.SetTimeTextValue(text, value);
            else
                _driverDisplay.ShutOffDisplay(text);
        }

        #endregion

        #region Data Bus

        private void OnOdometer(DataBusObject data)
        {
            // The payload is unboxed straight to float, so a bus value boxed as any other type
            // throws InvalidCastException.
            SetTextValue(_descriptor.OdometerText, (float) data.Value);
        }

        private void OnDistanceTraveled(DataBusObject data)
        {
            SetTextValue(_descriptor.DistanceTraveledText, (float) data.Value);
        }

        private void OnAverageVelocity(DataBusObject data)
        {
            SetTextValue(_descriptor.AverageDistanceText, (float) data.Value);
        }

        private void OnTimeTravelInSeconds(DataBusObject data)
        {
            SetTimeTextValue(_descriptor.TimeTravelText, (float) data.Value);
        }

        private void OnSufficientMeanSpeed(DataBusObject data)
        {
            // The type check guards the cast; a non-bool payload is ignored and the previous value
            // is kept.
            if (data.Value is bool) _sufficientMeanSpeed = (bool) data.Value;
        }

        #endregion


        #region Unity Event

        private void OnDestroy()
        {
            // Stops the coroutines that the shared coroutine service runs for this component when
            // its object is destroyed.
            coroutineService.StopAllCoroutines(this);
        }

        #endregion
    }
}
