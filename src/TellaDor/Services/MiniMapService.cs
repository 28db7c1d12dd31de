/*
 * Creates and configures the minimap for an exercise. InitializeInScene spawns the minimap prefab
 * under this object and starts it hidden. It places the map above the scenery centre and
 * initializes the vehicle relocation component. SetMinimapConfig is the later step: it receives
 * the HUD panel descriptor, wires its UI references into LogicMinimap, initializes it and adds
 * icons for points of interest and vehicles. Only after that step does EnableMiniMap actually show
 * or hide the map and its panel. The "PI" input map is switched opposite to the map's visibility
 * and is re-enabled when the exercise ends.
 */
using TellaDor.HUD;
using TellaDor.Services.SceneryService;
using UnityEngine;
using minimap;
using VehicleDynamics;
using Zenject;
using TellaDor.Configuration;
using System;

namespace TellaDor.Services
{
    public class MiniMapService : MonoService, IMiniMapService
    {
        private MinimapUserVehicleRelocation _minimapUserVehicleRelocation;

        [SerializeField]
        private GameObject _miniMapPrefab;

        [SerializeField]
        private bl_MMItemInfo _playerIcon;

        [SerializeField]
        private bl_MMItemInfo _instructorIcon;

        private LogicMinimap _miniMapComponent;
        private GameObject _minimap;

        [Inject] private IVehicleService _vehicleService;
        [Inject] private IGameObjectCreationService _gameObjectCreationService;
        [Inject] private IGUIService _guiService;
		[Inject] private IConfiguration _configuration;
		[Inject] private IInputMapService _inputMapService;
		[Inject] private ISceneryService _sceneryService;
        [Inject] private ITrafficService _trafficService;
        [Inject] private IVehicleSpawnerService _vehicleSpawnerService;
        
        private HDES_IG_MinimapPanel _minimapDescriptor;
        /// <summary>
        /// Set only after SetMinimapConfig has received a minimap panel; it guards every use of
        /// _minimap and _minimapDescriptor in EnableMiniMap.
        /// </summary>
        private bool _miniMapConfigured;


        public LogicMinimap MiniMap { get { return _miniMapComponent; } }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public MinimapUserVehicleRelocation MinimapUserVehicleRelocation { get { return _minimapUserVehicleRelocation; } }

        public void EnableMiniMap(bool enabled)
        {
            if (_miniMapConfigured)
            {
                _minimap.SetActive(enabled);
                // The panel is hidden through its CanvasGroup rather than deactivated: alpha 0,
                // not interactable and not blocking raycasts.
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().alpha = enabled ? 1 : 0;
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().interactable = enabled;
                _minimapDescriptor.RootPanel.GetComponent<CanvasGroup>().blocksRaycasts = enabled;
				// The "PI" input map is the inverse of the map's visibility: showing the map turns
				// it off.
				_inputMapService.SetMapEnabled("PI", !enabled);
			}
			// The relocation component follows the requested state even before the minimap is
			// configured.
			_minimapUserVehicleRelocation.enabled = enabled;
        }

        public void SetMinimapConfig(IHComponentDescriptor descriptor)
        {
            // Descriptors of any other type are ignored and leave the minimap unconfigured.
            if (descriptor is HDES_IG_MinimapPanel)
            {
                _minimapDescriptor = (HDES_IG_MinimapPanel)descriptor;
                _miniMapComponent.MMUIRoot = _minimapDescriptor.Background.GetComponent<RectTransform>();
                _miniMapComponent.MapCanvas = _minimapDescriptor.miniMapCanvas;
                _miniMapComponent.DragArea = _minimapDescriptor.DragArea.GetComponent<MinimapDragArea>();
				// The culling mask from MinimapSetting is applied only if the scenery service is
				// already ready; otherwise the camera keeps its current mask.
				if( _sceneryService.IsServiceReady)
					_miniMapComponent.MinimapCamera.cullingMask = _configuration.GetSetting<MinimapSetting>().MinimapLayers;

				// Init runs after all UI references are assigned, and icons are created only after
				// Init.
				_miniMapComponent.Init();
                EnablePOIIcons();
                CreateIcons();
                _miniMapConfigured = true;
            }
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (OnServiceFailed != null) OnServiceFailed(this, TellaDor.Exceptions.JALTALORExceptionType.INITIALIZATION_FAILURE, 1, String.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }
            
            // Created through the creation service, so its creation events also fire for the
            // minimap.
            _minimap = _gameObjectCreationService.Create(_miniMapPrefab);

            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(transform, _minimap.transform);

            // Searched below this object, which finds the component because the minimap instance
            // was just parented here.
            _minimapUserVehicleRelocation = gameObject.GetComponentInChildren<MinimapUserVehicleRelocation>();

            EnableMiniMap(false);
            
            _miniMapComponent = _minimap.GetComponentInChildren<LogicMinimap>();
            // The height of 20 is fixed; only x and z come from the scenery centre setting.
            _miniMapComponent.transform.position = new Vector3(
                _configuration.GetSetting<BasicScenerySetting>().SceneryCentre.x,
                20,
                _configuration.GetSetting<BasicScenerySetting>().SceneryCentre.z);
            

			_minimapUserVehicleRelocation.Initialize(this, _trafficService, _vehicleSpawnerService, _guiService);

            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
			// Restores the "PI" input map even if the minimap was never shown.
			_inputMapService.SetMapEnabled("PI", true);
			IsServiceReady = false;
        }

        private void CreateIcons()
        {
            _instructorIcon.Target = _vehicleService.MainVehicle.Model3D.transform;
            _miniMapComponent.CreateNewItem(_instructorIcon);

            // If the remote vehicle does not exist yet, its icon is added later by OnVehicleReady
            // when OnRemoteVehicle fires.
            if (_vehicleService.RemoteMotorVehicle != null)
            {
                var target = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform;
                _playerIcon.Target = target;
                _miniMapComponent.CreateNewItem(_playerIcon);
            }
            else
            {
                _vehicleService.OnRemoteVehicle += OnVehicleReady;
            }
        }

        private void EnablePOIIcons()
        {
            var puntOfinterestDescriptors = FindObjectsOfType<PointOfInterestDescriptor>();

            foreach(PointOfInterestDescriptor poi in puntOfinterestDescriptors)
            {
                _miniMapComponent.CreateNewItem(poi.ItemInfo);
            }
        }


        private void OnVehicleReady()
        {
            // Unsubscribes first, so the player icon is created only once.
            _vehicleService.OnRemoteVehicle -= OnVehicleReady;
            
            var target = _vehicleService.RemoteMotorVehicle.Transform;
            _playerIcon.Target = target;
            _miniMapComponent.CreateNewItem(_playerIcon);
        }

    }
}
