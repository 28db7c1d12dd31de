/*
 * Provides the training-manager editor's camera through the shared camera service interfaces.
 * InitializeInScene builds the logic camera through the injected factory and caches its PlayMaker
 * FSM, fly, ortho and Camera components. It then marks the service ready and raises
 * OnServiceReady; Start, GetCamera, ToggleCameraLayer, ToggleVegetation and UpdateCameraPosition
 * all rely on those cached references. Most other interface members do nothing, and four events
 * accept subscriptions without storing them.
 */
using System;
using TellaDor;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;


namespace TellaDor.Services
{
    public class TrainingManagerEditorCameraService : IAWSCameraService, ISceneService, IService, ITmEditorCameraService, IDisposable
    {

        [Inject] private readonly IFactory<LogicCameraSetting, CamParams,ILogicCamera> logicCameraFactory;
        [Inject] private readonly IConfiguration configuration;
        [Inject] private IVegetationService vegetationService;
        

        private FlyCamera _flyCamera;
        private OrthoCamera _orthoCamera;
        private Camera _cam;
        private PlayMakerFSM _camFsm;
        private LogicCameraSetting _cameraSetting = null;

        private SimpleLogicCamera _mainCamera;

        /// <summary>
        /// Starts true, so the first ToggleVegetation removes the camera from the vegetation
        /// service.
        /// </summary>
        private bool isCameraAdded = true;

        public event ServiceReady OnServiceReady;

        /// <summary>
        /// The add and remove accessors are empty, so handlers attached to this and the three
        /// events below are discarded and never called.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed
        {
            add
            {
            }
            remove
            {
            }
        }

        public event CameraPivotChanged OnCameraPivotChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public event LogicCameraCreated OnCameraCreated
        {
            add
            {
            }
            remove
            {
            }
        }

        public event CeilingChanged OnCeilingChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public TmCameraModes CameraMode { get; private set; }

        public string ServiceName
        {
            get
            {
                // Gives the full name of the runtime type.
                return base.GetType().ToString();
            }
        }

        public bool IsServiceReady { get; private set; }

        public Transform MainCamera
        {
            get
            {
                // Null until InitializeInScene has created the camera.
                return (!(_mainCamera == null)) ? _mainCamera.transform : null;
            }
        }

        public ILogicCamera MainLogicCamera
        {
            get { return _mainCamera; }
        }

        public GameObject CurrentPivot { get; private set; }

        
        public Camera GetCamera()
        {
            return _cam;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // The factory result is cast to SimpleLogicCamera, so any other ILogicCamera type
            // throws InvalidCastException here.
            _mainCamera = (SimpleLogicCamera)logicCameraFactory.Create(_cameraSetting, new CamParams(exerciseConfiguration));
            _camFsm = _mainCamera.GetComponent<PlayMakerFSM>();
            _flyCamera = _mainCamera.gameObject.GetComponent<FlyCamera>();
            _orthoCamera = _mainCamera.gameObject.GetComponent<OrthoCamera>();
            _cam = _mainCamera.gameObject.GetComponent<Camera>();
            // Ready is set only after all components are cached, so OnServiceReady listeners can
            // use GetCamera and MainCamera right away.
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void Start()
        {
            // Sends the FSM's "Start" event; calling this before InitializeInScene throws because
            // _camFsm is still null.
            _camFsm.SendEvent("Start");
        }

        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
            // Only clears the ready flag; the camera and its cached components stay assigned.
            IsServiceReady = false;
        }

        public void RequestConfiguration()
        {
        }

        public AWSCamera.Pivot NextPivot(AWSCamera.PIVOT_TYPE pType)
        {
            return null;
        }

        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, AWSCamera.Pivot pivot)
        {
            
        }

        public void ChangeBehaviour(AWSCamera.ICameraBehaviourData behaviourData, GameObject target, AWSCamera.Pivot pivot)
        {
            
        }

        public void SetCamera(AWSCamera.PIVOT_TYPE pivotType)
        {
        }

        public void SetCamera(AWSCamera.PIVOT_TYPE pivotType, int position)
        {
            
        }

        public void SetDrivingCamera()
        {
        }

        public void SetExternalCamera()
        {
        }

        public void SetExternalCamera(int value)
        {
          
        }

        public void SetTrafficCamera()
        {
        }

        public void SetSceneCamera()
        {
        }

        public void SetCinematicCamera()
        {
        }

        public void SetCinematicCamera(int value)
        {
        }

        public void EnableCameras(bool enable)
        {
        }

        public void EnablePassengerCamera(bool enable)
        {
        }

        public void EnableCamerasWithLayer(bool enable, string layer)
        {
        }

        public void Dispose()
        {
        }

        public void ChangeCameraMode(TmCameraModes cameraMode)
        {
            // Only records the mode; no camera component is changed here.
            CameraMode = cameraMode;
        }

        public void ToggleCameraLayer(string layer)
        {
            if (ObjectUtil.IsNull(_cam)) return;
            // XOR flips just that layer's bit in the culling mask, e.g. layer 8 toggles 256, so
            // two calls restore the mask.
            _cam.cullingMask ^= 1 << LayerMask.NameToLayer(layer);
        }

        public void ToggleVegetation()
        {
            // Alternates between removing and adding the camera on each call, following
            // isCameraAdded.
            if (isCameraAdded)
                vegetationService.RemoveCamera(_cam);
            else
                vegetationService.AddCamera(_cam);

            isCameraAdded = !isCameraAdded;
        }

        public void UpdateCameraPosition(Vector3 position)
        {
            // Moves the logic camera's root transform and throws if called before
            // InitializeInScene.
            _mainCamera.transform.position = position;
        }

        public void OnBreathalyerLevel(BreathalyzerLevel level)
        {
        }

        public void OnTirednessLevel(TirednessLevel level)
        {
        }

        public void OnNextBreathalyerLevel(bool nextLevel)
        {
        }

        public void OnNextTirednessLevel(bool nextLevel)
        {
        }
    }
}
