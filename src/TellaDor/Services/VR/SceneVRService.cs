/*
 * Prepares the VR side of an exercise scene and reports readiness through OnServiceReady. In VR
 * mode, InitializeInScene can attach a Leap Motion hand rig under the main camera. It then points
 * the global VR service's debug center at that camera and loads calibration keyed by the
 * exercise's VEHICLE_TYPE parameter when that parameter is present. Readiness is raised at once,
 * or, when autocalibration is configured, only after the user accepts a popup that recenters the
 * head. Outside VR the service is ready immediately.
 */
using Leap;
using TellaDor.Configuration;
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.XR;
using Zenject;

namespace TellaDor.Services.VR
{
    public class SceneVRService : ISceneVRService
    {
        [Inject] private IGlobalVRService globalVrService;
        [Inject] private IAWSCameraService cameraService;
        [Inject] private IContextService _contextService;
        [Inject] private IGUIService _guiService;
        [Inject] private IConfiguration _configuration;

        public string ServiceName { get; private set; }
        public bool IsServiceReady { get; private set; }
        
        private PopUpData _pdata;
        
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        private GameObject leapRig;

        /// <summary>
        /// Set by SpawnLeapMotionRig from the rig's HDES_LeapRig fingerIndex; keeps its previous
        /// value when the rig lacks that component or finger.
        /// </summary>
        public GameObject FingerIndexRef { get; set; }
        
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (globalVrService.IsVR())
            {
                if (globalVrService.UsesLeapMotion())
                {
                    SpawnLeapMotionRig();
                }
                
                globalVrService.SetDebugCenter(cameraService.MainCamera);
                
                // Calibration is chosen per vehicle when the exercise parameters carry
                // VEHICLE_TYPE; otherwise the default calibration is loaded.
                if(_contextService.ModifiedExerciseParameteres.TryGetValue("VEHICLE_TYPE", out string vehicleType))
                {
                    globalVrService.LoadCalibration(vehicleType);
                }
                else
                {
                    globalVrService.LoadCalibration();
                }
               

                // A missing setting means no autocalibration, and any nonzero integer turns it on;
                // with it on, readiness waits for OnAcceptPopup.
                bool useAutocalibrate = false;
                if (_configuration.TryGetValue("Configuration_Autocalibrate_VR", out int _useAutocalibrate))
                    useAutocalibrate = _useAutocalibrate != 0;
                if (useAutocalibrate)
                {
                    ShowAutoCalibrationPopup();
                }
                else
                {
                    IsServiceReady = true;
                    if (ObjectUtil.IsNotNull(OnServiceReady))
                        OnServiceReady(this);
                }
            }
            else
            {
                IsServiceReady = true;
                if (ObjectUtil.IsNotNull(OnServiceReady))
                    OnServiceReady(this);
            }
        }

        /// <summary>
        /// Created with the service, before any VR check, so FinalizeInScene has a controller to
        /// release in VR and non-VR scenes alike.
        /// </summary>
        private Leap.Controller checkLeapController = new Leap.Controller();

        public void FinalizeInScene()
        {
            if (leapRig != null)
                Object.Destroy(leapRig);
            
            // The HMD optimization policy is cleared before the connection is stopped and the
            // controller disposed; the field is nulled afterwards so the disposed controller is
            // not reused.
            checkLeapController.ClearPolicy(Controller.PolicyFlag.POLICY_OPTIMIZE_HMD);
            checkLeapController.StopConnection();
            checkLeapController.Dispose();
            checkLeapController = null;
        }

        public void OnExerciseEndInScene()
        {
            if (!globalVrService.IsVR())
                return;
            
            globalVrService.SetDebugCenter(null);
        }

        private void SpawnLeapMotionRig()
        {
            // An existing rig is reused; the LeapRig prefab is loaded from Resources only when no
            // rig exists yet.
            if(ObjectUtil.IsNull(leapRig))
                leapRig = Object.Instantiate(Resources.Load<GameObject>("LeapRig"));
            // Parenting under the main camera makes the hand rig follow the head.
            leapRig.transform.parent = cameraService.MainCamera;
            leapRig.transform.ResetLocalTransform();
            
            var fingerIndex = leapRig.transform.GetComponent<HDES_LeapRig>()?.fingerIndex;

            if(fingerIndex != null)
                this.FingerIndexRef = fingerIndex.gameObject;
            
        }
        
        /// <summary>
        /// Uses a stationary tracking space, where a recenter takes effect, and recenters the
        /// tracked view on the current head pose.
        /// </summary>
        private void ResetHeadPosition()
        {
            XRDevice.SetTrackingSpaceType(TrackingSpaceType.Stationary);
            InputTracking.Recenter();
        }

        private void ShowAutoCalibrationPopup()
        {
            // The popup shows a localization key as title, a key as message, and a single button;
            // the scene behind it stays visible.
            _pdata = ScriptableObject.CreateInstance<PopUpData>();
            _pdata.title = "locution_2024";
            _pdata.message = "locution_2025";
            _pdata.hideScreenOnShow = false;
            _pdata.buttons = 1;

            _guiService.ShowPopup(_pdata, "DefaultBlockPopupPrefab", OnAcceptPopup, POPUP_CLOSE_MODE.ALL);
        }

        private bool OnAcceptPopup(string arg)
        {
            // Recentering happens before readiness is raised, so listeners of OnServiceReady see
            // the recentered pose.
            ResetHeadPosition();
            
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady(this);

            return true;
        }
    }
    
}
