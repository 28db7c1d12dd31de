/*
 * Shows fuel level as a set of images chosen from the telemetry fill rate, which is polled each
 * frame instead of subscribed to. Update does nothing until Initialized is set. CheckValues
 * forwards only changed readings, and a change reaches the images only while the engine runs with
 * key state 0 or above. Key state -1 resets the images, and an engine start replays the current
 * key state.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_PI_GasolineByImageHandler : GenericPanelHandlerPI
    {
        private HDES_GP_GasolineByImage _descriptor;
        private GasolineByImageHandler _gasolineByImageHandler;
        /// <summary>
        /// Holds the last fill rate forwarded. The comparison is exact, so a first reading of
        /// exactly 0 matches this start value and triggers nothing.
        /// </summary>
        float _fillRate = 0;
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_GP_GasolineByImage)descriptor;
            _gasolineByImageHandler = new GasolineByImageHandler(_descriptor, _descriptor.gasolineImages.totalImages);
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _gasolineByImageHandler.SetInitialValues();
        }
        private void OnFillRate(float value)
        {
            // With an empty image set nothing can be shown, so updates are skipped here, in
            // OnIgnitionKey and in CheckValues.
            if (_descriptor.gasolineImages.totalImages.Length == 0) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                _gasolineByImageHandler.SetGasolineQuantity(value);
            }
        }
        protected override void OnIgnitionKey(int keyState)
	    {
		    KeyState = keyState;
		    switch (KeyState)
		    {
			    case >= 0:
			    {
				    if (_descriptor.gasolineImages.totalImages.Length == 0) break;
				    _gasolineByImageHandler.SetGasolineQuantity(NeedleValueFor(Services.Telemetry.TelemetryId.FillRate));
				    break;
			    }
			    case -1:
				    _gasolineByImageHandler.SetInitialValues();
				    break;
		    }
	    }

	    protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // An engine start replays the stored key state, so the images jump to the current fill
            // rate.
            if (IsEngineRunning) OnIgnitionKey(GetValue<int>(Services.Telemetry.TelemetryId.IgnitionKey));
        }
        void CheckValues()
        {
            if (_descriptor.gasolineImages.totalImages.Length != 0)
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.FillRate, out var fillRate))
            {
                if (_fillRate != fillRate)
                {
                    _fillRate = fillRate;
                    OnFillRate(fillRate);
                }
            }
        }
        protected override void Update()
        {
            if (!Initialized) return;
            base.Update();
            CheckValues();
        }
    }
}
