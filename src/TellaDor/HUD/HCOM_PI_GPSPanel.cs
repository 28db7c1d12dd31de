/*
 * Drives a minimap panel: an orthographic camera follows the vehicle, and a player icon is rotated
 * against the vehicle's heading. InitializeComponent picks the target. In replay it takes the
 * first replay graphic vehicle. Otherwise it takes the live vehicle's graphic transform, now or
 * once the vehicle service reports ready. ConfigGPSCamera then points the camera's follow script
 * at that target. LateUpdate turns the icon every frame. The two zoom buttons move one normalized
 * value along an exponential curve that sets the camera's orthographic size.
 */
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_GPSPanel : AbstractHComponent
    {
        [Zenject.Inject]
        IConfiguration _configuration;

        [Zenject.Inject]
        IVehicleService _vehicleService;

        [Zenject.Inject]
        protected ISimulatorModes _simulatorModes;

        [Zenject.Inject(Optional = true)]
        protected TellaDor.Services.Replay.ISceneReplayService _sceneReplayService;

        HDES_PI_GPSPanel _descriptor;
        
        /// <summary>
        /// Live vehicle transform. It stays unset in replay, where _replayTarget is used instead.
        /// </summary>
        Transform _target;

        Transform _replayTarget;

        float _cameraHeight;

        float _curveModA;

        float _curveModB;

        float _curveModC;

        const int MID_CAMERA_HEIGHT = 20;
        const int MIN_CAMERA_HEIGHT = 4;
        const int MAX_CAMERA_HEIGHT = 100;

        /// <summary>
        /// Normalized zoom position in [0, 1]. The starting value of 0.5 maps to a height of 20 on
        /// the curve, the same value ConfigZoomButtons assigns directly.
        /// </summary>
        float scaleValue = 0.5f;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = descriptor as HDES_PI_GPSPanel;

            if(_simulatorModes.Mode == TellaDor.SimulatorModes.Mode.Replay)
            {
                SetGraphicVehicle(_sceneReplayService.GraphicVehicles[0]);
                ConfigGPSCamera();
            }
            else
            {
                if(_vehicleService.IsServiceReady)
                {
                    _target = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform;
                    ConfigGPSCamera();
                }
                else
                {
                    _vehicleService.OnServiceReady += OnVehicleServiceReady;
                }

            }

            ConfigZoomButtons();
        }

        public override void ShowComponent(object screenData)
        {
            // Fit container in its parent
            _descriptor.gpsRootPanel.anchorMax = Vector2.one;
            _descriptor.gpsRootPanel.anchorMin = Vector2.zero;
            _descriptor.gpsRootPanel.sizeDelta = Vector2.zero;
            _descriptor.gpsRootPanel.localPosition = Vector3.zero;
            _descriptor.gpsRootPanel.localScale = Vector3.one;
            _descriptor.gpsRootPanel.anchoredPosition = Vector2.zero;
        }

        void LateUpdate()
        {
            // Unity's bool test on a Transform is also false once its object is destroyed.
            if (!_target && !_replayTarget) return;
            // The live target wins if both are set. Negating the yaw counter-rotates the icon so
            // it tracks the vehicle's heading on the map.
            float y = _target ? _target.eulerAngles.y * -1f : _replayTarget.eulerAngles.y * -1f;
            _descriptor.playerIcon.transform.rotation = Quaternion.Euler(0.0f, 0.0f, y); 
        }

        void OnDestroy()
        {            
            // RemoveAllListeners drops every listener added at runtime to these buttons, not only
            // the two zoom handlers.
            _descriptor.zoomOut.onClick.RemoveAllListeners();
            _descriptor.zoomIn.onClick.RemoveAllListeners();
        }

        public void SetGraphicVehicle(GameObject vehicle)
        {
            _replayTarget = vehicle.transform;
        }

        void OnVehicleServiceReady(IService service)
        {
            // Unsubscribes first so the handler runs only once, even if the service signals ready
            // again.
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;
            _target = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform;
            ConfigGPSCamera();
        }

        void ConfigGPSCamera()
        {
            _descriptor.gpsCamera.cullingMask = (int)_configuration.GetSetting<TellaDor.Services.SceneryService.MinimapSetting>().MinimapLayers;
            // The mode decides which transform the follow script tracks. In replay, _target is
            // never set.
            _descriptor.gpsCamera.GetComponent<minimap.JALTALORSmoothFollow>().Target = _simulatorModes.Mode != TellaDor.SimulatorModes.Mode.Replay ? _target : _replayTarget;
        }

        void ConfigZoomButtons()
        {
            _cameraHeight = 20;
            SetRangeValues();
            _descriptor.gpsCamera.orthographicSize = _cameraHeight;
            
            _descriptor.zoomIn.onClick.AddListener(OnZoomInClick);
            _descriptor.zoomOut.onClick.AddListener(OnZoomOutClick);
        }

        void SetRangeValues()
        {
            // With these values A = 0, B = 4 and C = 2·ln 5, so the height is 4·25^s. For example
            // s = 0 gives 4, s = 0.5 gives 20 and s = 1 gives 100, matching the MIN, MID and MAX
            // constants.
            _curveModA = (400 - Mathf.Pow(20, 2)) / 64;
            _curveModB = Mathf.Pow(16, 2) / 64;
            _curveModC = 2 * Mathf.Log(5);
        }

        void OnZoomOutClick()
        {
            ChangeCameraHeight(false);
        }

        void OnZoomInClick()
        {
            ChangeCameraHeight(true);
        }

        void ChangeCameraHeight(bool isZoomIn)
        {
            // Each click moves s by 0.1, which scales the height by about 1.38 (25^0.1). Zoom in
            // lowers s and shrinks the view. The clamp keeps the size between 4 and 100.
            if (isZoomIn) scaleValue -= 0.1f; else scaleValue += 0.1f;
            scaleValue = Mathf.Clamp(scaleValue, 0, 1);
            _cameraHeight = _curveModA + _curveModB * Mathf.Exp(_curveModC * scaleValue);
            _descriptor.gpsCamera.orthographicSize = _cameraHeight;
        }
    }
}
