/*
 * Shows a header title built from the vehicle's title and the exercise scenario's title. Both are
 * resolved through the original simulation parameter database. Zenject method injection supplies
 * the services and fetches the vehicle title, or defers it until the remote vehicle appears.
 * InitializeComponent resolves the scenario title. ShowComponent writes the combined text.
 * InitializeComponent relies on injection having run first, because it uses _contextService and
 * _paramDB.
 */
using System;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using System.Linq;

namespace TellaDor.HUD
{
    public class HCOM_PI_GeneralPanel : AbstractHComponent
    {
        HDES_PI_GeneralPanel generalPanelDescriptor;
        private TellaDor.Services.IContextService _contextService;
        private IConfiguration _configuration;
        private IVehicleService _vehicleService;
        private ParamDB _paramDB;
        string scene;
        string vehicle;
        
        /// <summary>
        /// If the remote vehicle already exists, the title is resolved at once. Otherwise the
        /// lookup waits for OnRemoteVehicle.
        /// </summary>
        [Zenject.Inject]
        void Initialize(TellaDor.Services.IContextService contextService, IConfiguration configuration, IVehicleService vehicleService)
        {
            _contextService = contextService;
            _configuration = configuration;
            _vehicleService = vehicleService;
            _paramDB = _configuration.OriginalSimParametersDB;
            if (_vehicleService.RemoteMotorVehicle == null)
                _vehicleService.OnRemoteVehicle += OnRemoteVehicle;
            else
            {
                GetVehicleTitle();
            }
        }
        
        private void GetVehicleTitle()
        {
            vehicle = string.Empty;
            // A null or empty menu key leaves vehicle empty. Otherwise First picks the
            // VEHICLE_TYPE entry whose Value equals the key and throws InvalidOperationException
            // if none matches.
            if (ObjectUtil.IsNotNull(_vehicleService.RemoteStaticInfo.MenuKey) && !_vehicleService.RemoteStaticInfo.MenuKey.Equals(string.Empty))
            {
                vehicle = _paramDB.GetParamByID("VEHICLE_TYPE").Values.First(x =>  x.Value.Equals(_vehicleService.RemoteStaticInfo.MenuKey)).Title;
            }
        }
        
        public override void ShowComponent(object screenData)
        {
            _screenData = screenData;
            if (ObjectUtil.IsNotNull(_vehicleService) && ObjectUtil.IsNotNull(_vehicleService.RemoteMotorVehicle))
            {
                // Localized, upper-cased vehicle and scenario texts are joined by " - " only when
                // both are non-empty. For example, texts "Truck" and "Port" give "TRUCK - PORT",
                // and vehicle alone gives "TRUCK".
                generalPanelDescriptor.Title.text = (ObjectUtil.IsNotNull(vehicle) && !vehicle.Equals(string.Empty) ? Localization.Get(vehicle).ToUpper() : string.Empty) +
                                                    (ObjectUtil.IsNull(vehicle) || vehicle.Equals(string.Empty) || ObjectUtil.IsNull(scene) || scene.Equals(string.Empty) ? string.Empty : " - ") +
                                                    (ObjectUtil.IsNotNull(scene) && !scene.Equals(string.Empty) ? Localization.Get(scene).ToUpper() : string.Empty);
            }
        }
        
        /// <summary>
        /// If the SCENARIO key is absent, or its value is not in the parameter database, scene is
        /// null, and ShowComponent treats null like empty.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            generalPanelDescriptor = (HDES_PI_GeneralPanel)descriptor;

            scene = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                scene = _paramDB.GetParamByID("SCENARIO").Values.FirstOrDefault(x => x.Value.Equals(scene))?.Title;
            }
        }

        private void OnRemoteVehicle()
        {
            // Unsubscribes, resolves the title, then redraws with the last screen data, since
            // ShowComponent draws nothing until the remote vehicle exists.
            _vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
            GetVehicleTitle();
            ShowComponent(_screenData);
        }
    }
}
