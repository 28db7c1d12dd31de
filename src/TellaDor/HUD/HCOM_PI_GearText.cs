/*
 * Shows the current gear on the instructor panel, scaled by a multiplier read from the vehicle's
 * HUD data once the vehicle service reports ready. SetInitialValues draws it once from telemetry.
 * Update then polls telemetry and redraws only when the scaled gear differs from the stored one.
 * The text is blank unless the engine runs or the key state is 0.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using Zenject;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_PI_GearText : GenericPanelHandlerPI
    {
        private HDES_PI_GearText _gearDescriptor;
        [Inject] 
        private IVehicleService _vehicleService;
        private int _currentGear;
        /// <summary>
        /// Stays 1 until OnServiceReady; with 1, ScaleGear returns its input unchanged because any
        /// value % 1 is 0.
        /// </summary>
        private int _multiplier = 1;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _gearDescriptor = (HDES_PI_GearText) descriptor;

            base.InitializeComponent(screen, descriptor);

            _vehicleService.SubscribeVehicleReady(OnServiceReady);

            Initialized = true;
        }

        private void OnServiceReady()
        {
            _multiplier = _vehicleService.RemoteStaticInfo.HudData.multiplier;
        }
      
        protected override void SetInitialValues()
        {
            SetGear(this.GetValue<int>(TelemetryId.GearShift));
        }

        private void SetGear(int value)
        {
            if (IsEngineRunning || KeyState == 0 && !IsEngineRunning)
            {
                _currentGear = ScaleGear(value);
                _gearDescriptor.GearText.text = _currentGear.ToString();
            }
            else
            {
                _gearDescriptor.GearText.text = string.Empty;
            }
        }

        protected override void Update()
        {
            base.Update();

            float gearValue;
            
            // Redraws only when the scaled telemetry gear differs from the stored _currentGear.
            if (_telemetryService.TryGetValue(TelemetryId.GearShift, out gearValue))
            {
                // The cast truncates toward zero, e.g. 2.7 becomes 2.
                var currentGear = (int) gearValue;

                if (_currentGear != ScaleGear(currentGear))
                    SetGear(currentGear);
            }
        }

        /// <summary>
        /// Division applies only to non-negative input. With multiplier 2, input 3 becomes (3+1)/2
        /// = 2, 4 becomes 2, 1 becomes 1 and -1 stays -1. A multiplier of 0 throws
        /// DivideByZeroException.
        /// </summary>
        private int ScaleGear(int value)
        {
            bool needsIncrease = Math.Abs(value) % _multiplier == 1;
            return value < 0 ?  value : ((needsIncrease) ? value + 1 : value)  / _multiplier;
        }
    }
}
