/*
 * Draws the odometer in the same way as the bus-driven panel, but polls the values from a
 * telemetry service in Update. Each reading is compared with the last value drawn, and only a
 * change triggers a redraw.
 */
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_BP_OdometerHandler : GenericPanelHandlerPI
    {
        protected HDES_BP_Odometers _descriptor;
        private BP_OdometerHandler _handler;
        /// <summary>
        /// Last drawn values. Both start at 0, so a first reading of exactly 0 is not drawn by
        /// Update and relies on DisplayIndicators.
        /// </summary>
        private float
            _odometer,
            _distanceTraveled;

        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_BP_Odometers) descriptor;
            _handler = new BP_OdometerHandler (_descriptor);
            base.InitializeComponent (screen, descriptor);
            Initialized = true;
        }

        protected override void Update ()
        {
            base.Update ();
            if (_telemetryService.TryGetValue (TelemetryId.Odometer, out var outVal) && outVal != _odometer)
            {
                _odometer = outVal;
                OnOdometer (outVal);
            }

            // A failed read or an unchanged distance ends the frame; this check comes after the
            // odometer, so it cannot skip the odometer.
            if (!_telemetryService.TryGetValue (TelemetryId.DistanceTraveled, out outVal) || outVal == _distanceTraveled)
                return;
            _distanceTraveled = outVal;
            OnDistanceTraveled (outVal);
        }

        protected override void DisplayIndicators (bool state)
        {
            // Reads the telemetry directly with a default of 0 and does not update the cached
            // fields.
            OnOdometer (GetValue (TelemetryId.Odometer, 0.0f));
            OnDistanceTraveled (GetValue (TelemetryId.DistanceTraveled, 0.0f));
        }

        protected override void ForceDisplayIndicators (bool state)
        {
            OnOdometer (GetValue (TelemetryId.Odometer, 0.0f));
            OnDistanceTraveled (GetValue (TelemetryId.DistanceTraveled, 0.0f));
        }

        private void OnOdometer (float data)
        {
            _handler.SetExtendedKilometer (_descriptor.Odometer, data);
        }

        private void OnDistanceTraveled (float data)
        {
            _handler.SetKilometer (_descriptor.DistanceTraveled, data);
        }
    }
}
