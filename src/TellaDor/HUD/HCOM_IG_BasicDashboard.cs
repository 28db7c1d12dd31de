/*
 * Fills a basic dashboard every frame with the automatic gear, gear, retarder level, RPM and
 * speed, and hands all drawing to a BasicDashboardHandler built from the descriptor. At
 * initialization it takes static HUD data and the main vehicle's controller from the vehicle
 * service. It then removes itself if the configuration key is zero or missing, and otherwise turns
 * on per-frame updates. While the engine is off, the handler's _isShutoff flag makes the shut-off
 * run once rather than every frame.
 */
namespace TellaDor.HUD
{
    using UnityEngine;
    using DataBusKey = Services.DataBusKey;
    using Configuration = TellaDor.Configuration;
    using VehicleDynamics;
    using Zenject;

    /// <summary>
    /// Description: Displays some basic values (speed, gear, rpm, retarder and autogear
    /// Composition: Speed numbers, gear, rpm, retarder, current autogear letter
    /// </summary>
    public class HCOM_IG_BasicDashboard : GenericPanelHandler
    {
        [Inject]
        private Configuration.IConfiguration _configuration;
        [Inject]
        private IVehicleService vehicleService;

        private VehiclePhysics.VPVehicleController vehicle;
        private HDES_IG_BasicDashboard basicDashboardDescriptor;
        private BasicDashboardHandler basicDashboardHandler;
        private HUDVehicleData vehicleInfo;
        private bool _initialized;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            basicDashboardDescriptor = descriptor as HDES_IG_BasicDashboard;

            basicDashboardHandler = new BasicDashboardHandler(basicDashboardDescriptor);
            vehicleInfo = vehicleService.StaticInfo.HudData;
            vehicle = vehicleService.MainVehicle.GetComponentInVehicle<VehiclePhysics.VPVehicleController>();

            if (GetFloatValue("Configuration_BasicDashboard") == 0)
            {
                basicDashboardHandler.RemoveController(false, gameObject);                
            }
            else
            {
                _initialized = true;
            }
        }

        /// <summary>
        /// Returns an int despite the name, and a missing key yields 0. The text is parsed in
        /// invariant culture: "1.0" gives 1, a non-zero fraction such as "1.5" throws
        /// OverflowException, and non-numeric text throws FormatException.
        /// </summary>
        public int GetFloatValue(string key)
        {
            if (!_configuration.TryGetValue(key, out string stringValue))
                return 0;
            return int.Parse(stringValue, System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture);
        }

        void Update()
        {
            if (_initialized) SetValues();
        }

        void SetValues()
        {
            if (IsEngineRunning)
            {
                basicDashboardHandler.SetAutomaticGear(basicDashboardDescriptor.gears, databus.Read<int>(DataBusKey.AutomaticGear));

                SetGear();

                // The retarder is written only if the descriptor has a retarder text. The first
                // argument tells the handler whether the vehicle has any retarder levels at all.
                if (ObjectUtil.IsNotNull(basicDashboardDescriptor.RetarderText))
                    basicDashboardHandler.SetRetarder(vehicle.retarder.levels > 0, databus.Read<int>(DataBusKey.Retarder).ToString());

                if (ObjectUtil.IsNotNull(basicDashboardDescriptor.rpm.ValueText))
                    basicDashboardHandler.SetRPM(databus.Read<float>(DataBusKey.RPM));

                basicDashboardHandler.SetVelocity(databus.Read<float>(DataBusKey.Velocity));

                // Cleared on every running frame, so the next frame with the engine off triggers
                // exactly one ShutOffDisplay.
                basicDashboardHandler._isShutoff = false;
            }
            else
            {
                if (!basicDashboardHandler._isShutoff)
                    basicDashboardHandler.ShutOffDisplay();
            }
        }

        private void SetGear()
        {
            // With HUD data present, the vehicle's multiplier and low-gear flag are passed along
            // and the third argument is true. Without it, neutral values false, 0 and false are
            // passed.
            if (ObjectUtil.IsNotNull(vehicleInfo))
                basicDashboardHandler.SetGear(basicDashboardDescriptor.littleGear, databus.Read<int>(DataBusKey.Gear), ObjectUtil.IsNotNull(vehicleInfo), vehicleInfo.multiplier, vehicleInfo.logear);
            else
                basicDashboardHandler.SetGear(basicDashboardDescriptor.littleGear, databus.Read<int>(DataBusKey.Gear), false, 0, false);
        }
    }
}
