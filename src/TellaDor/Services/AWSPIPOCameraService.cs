/*
 * Drives two logic cameras, the PI camera (the base service's main camera) and the PO camera, for
 * two viewports. InitializeInScene loads settings, stores the exercise camera parameters, lets the
 * configuration override the PI and PO settings, creates both cameras, and then turns on view
 * cloning. Each switching method asks the pivot handler for pivots, sets the render mode on the
 * selected cameras, applies a behaviour, and then reports the pivot change. In the pivot list,
 * index 0 belongs to PI and index 1 to PO. ChangePOViewToPI works out the PI camera's current mode
 * and rebuilds the same kind of view on PO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Sirenix.OdinInspector;

using TellaDor.Exceptions;
using TellaDor.Services.ProductService;
using TellaDor.Services.AWSCamera;
using TellaDor.Utils;
using VehicleFactory;
using VehicleDynamics;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;


namespace TellaDor.Services
{
    /// <summary>
    /// Cameras service for PI and PO viewports
    /// </summary>
    public class AWSPIPOCameraService : AWSCameraService, IAWSPIPOCameraService
    {
        /// <summary>
        /// Prefixed to the error message written by Dispose.
        /// </summary>
        private const string logTag = "AWSPIPOCameraService";

        public override string ServiceName { get => "TellaDor.Services.IAWSPIPOCameraService"; }

        /// <summary>
        /// PI maps to the base service's main camera, while PO uses the poCamera field kept by this
        /// class.
        /// </summary>
        public Transform PICamera { get => mainCamera.transform; }
        public ILogicCamera PILogicCamera { get => MainLogicCamera; }

        public Transform POCamera { get => poCamera.transform; }
        public ILogicCamera POLogicCamera { get => poCamera; }        

        /// <summary>
        /// Camera for po viewport
        /// </summary>
        protected LogicCamera poCamera;
        /// <summary>
        /// Target for AWS attachable camera
        /// </summary>
        protected GameObject freeCameraTarget;
        private bool _cloneView;
        public event CloneViewChanged OnCloneViewChanged;

        /// <summary>
        /// Should PO view clone PI camera
        /// </summary>
        public bool CloneView
        {
            get => _cloneView;
            // Raises OnCloneViewChanged on every assignment, even when the value does not change.
            set {
                _cloneView = value;
                OnCloneViewChanged?.Invoke(_cloneView);
            }
        }     

        /// <summary>
        /// previous exercise configuration saved for RE-SETUP the camera
        /// </summary>
        private CamParams camParams;

        /// <summary>
        /// Read only by CurrentPICameraMode to decide what counts as a driving camera.
        /// </summary>
        [Inject]
        private SimulatorModes.ISimulatorModes simMode;

        /// <summary>
        /// Add and remove go straight to the base event, so handlers registered here are stored in
        /// the base service's event.
        /// </summary>
        public override event CameraPivotChanged OnCameraPivotChanged
        {
            add { base.OnCameraPivotChanged += value; }
            remove { base.OnCameraPivotChanged -= value; }
        }

        /// <summary>
        /// Stays null until GetRemoteVehicle runs, and serves as the free-camera target in
        /// ChangePOViewToPI and UpdateCameras.
        /// </summary>
        GameObject remoteVehicle;

        /// <summary>
        /// These overrides are the events this class raises itself in CreateDrivingCamera,
        /// WaitForRegisteredCameras and InitializeInScene.
        /// </summary>
        public override event LogicCameraCreated OnCameraCreated;
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Resolve dependencies
        /// </summary>
        [Inject]
        public void ResolveDependencies(
            IProductService productService,
            [InjectOptional] IVehicleFactoryService vehicleFactoryService,
            [InjectOptional] IVehicleService vehicleService,
            IConfiguration configuration,
            IAWSCameraSystem cameraSystem,
            PivotHandler pivotHandler,
            IEnvironmentService environmentService,
            LogicCameraSetting[] drivingCameraSettings,
            AbstractCameraBehaviourData[] cameraBehaviourData,
            INetworkMessageService networkService,
            [InjectOptional] DebugPIButtons debugpibuttons,
            ISceneryService sceneryService,
            IGlobalVRService globalVrService,
            [InjectOptional] RenderTexture passengerCamera,
            [InjectOptional] ISpecialScreenService specialScreenService,
            [Inject] IGlobalCameraService globalCameraService)
        {
            // debugpibuttons and simMode are not forwarded to the base; this class handles them
            // itself.
            base.ResolveDependencies(
                productService,
                vehicleFactoryService,
                vehicleService,
                configuration,
                cameraSystem,
                pivotHandler,
                environmentService,
                drivingCameraSettings,
                cameraBehaviourData,
                networkService,
                sceneryService,
                globalVrService,
                passengerCamera,
                specialScreenService,
                globalCameraService);

            if (debugpibuttons != null)
                debugpibuttons.POCameraService = this;

            // Reads the remote vehicle now if it already exists, otherwise waits for
            // OnRemoteVehicle. Without a vehicle service, remoteVehicle stays null.
            if (_vehicleService != null && _vehicleService.RemoteMotorVehicle != null)
                GetRemoteVehicle();
            else if (_vehicleService != null)
                _vehicleService.OnRemoteVehicle += GetRemoteVehicle;
        }

        public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second instance reports failure and returns before any camera is created.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ExceptionCode.CAMERA_SERVICE_SET_IN_STARTUP, 1, string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            //Load available behaviours and settings
            CameraSceneryScenerySetting = _configuration.GetSetting<CameraScenerySetting>();
            LogicCamerasConfigurableSetting = _configuration.GetSetting<LogicCamerasConfigurableSetting>();

            //Save projector parameters to be able to revert in later uses
            camParams = new CamParams(exerciseConfiguration);

            // Setup Instructor and Replay behaviours
            InitializeSettingsAndBehaviours();

            // The configured PI and PO settings replace the settingsByType entries before
            // CreateCameras reads them. A null setting leaves the existing entry in place, and a
            // missing entry makes CreateDrivingCamera throw KeyNotFoundException.
            NetInitialize();
            if (LogicCamerasConfigurableSetting.PICameraSetting != null)
            {
                this.settingsByType[LOGIC_CAMERAS.PI_EXTERNAL] = LogicCamerasConfigurableSetting.PICameraSetting;
            }
            if (LogicCamerasConfigurableSetting.POCameraSetting != null)
            {
                this.settingsByType[LOGIC_CAMERAS.PO_EXTERNAL] = LogicCamerasConfigurableSetting.POCameraSetting;
            }

            CreateCameras();

            // Set only after both cameras exist, so OnCloneViewChanged handlers can reach them.
            CloneView = true;
        }

        /// <summary>
        /// Create cameras
        /// </summary>
        public void CreateCameras()
        {
            CreateExternalCameras();
            CreateDrivingCamera();
            
            // When the flag is already true, no coroutine starts and this method raises no
            // readiness of its own.
            if (!externalCamerasRegistered)
            {
                StartCoroutine(WaitForRegisteredCameras());
            }
        }

        IEnumerator WaitForRegisteredCameras()
        {
            // WaitUntil checks the flag once per frame.
            yield return new WaitUntil(() => externalCamerasRegistered);

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }
        /// <summary>
        /// Create driving cameras
        /// </summary>
        public virtual void CreateDrivingCamera()
        {
            // Both cameras share the stored exercise parameters. The cast throws
            // InvalidCastException if the factory returns another ILogicCamera implementation.
            mainCamera = (LogicCamera)_cameraSystem.CreateCamera(settingsByType[LOGIC_CAMERAS.PI_EXTERNAL], camParams);
			poCamera = (LogicCamera)_cameraSystem.CreateCamera(settingsByType[LOGIC_CAMERAS.PO_EXTERNAL], camParams);

            // Both cameras start smoothly following the main vehicle's model with no pivot, which
            // requires _vehicleService and its MainVehicle to be set at this point.
            ChangeBehaviour(
                mainCamera,
                CAMERA_BEHAVIOUR.SMOOTH_FOLLOW,
                _vehicleService.MainVehicle.Model3D,
                null,
                PIVOT_TYPE.DRIVING);
            ChangeBehaviour(
                poCamera,
                CAMERA_BEHAVIOUR.SMOOTH_FOLLOW,
                _vehicleService.MainVehicle.Model3D,
                null,
                PIVOT_TYPE.DRIVING);            

            OnCameraCreated?.Invoke();
        }
        #region Camera Switching
        public void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            //Always std pivots
            _pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.EXTERNAL, applyOnCamera, out List<Pivot> pivots);

            // The render mode is set before the behaviour so the new behaviour runs under the
            // external setting.
            SetExternalCameraRenderMode(applyOnCamera);
            SetExternalCameraBehaviour(pivots, CAMERA_BEHAVIOUR.PARENT);
        }
        public void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            _pivotHandler.NextPivot(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.EXTERNAL, applyOnCamera, out List<Pivot> pivots);

            SetExternalCameraRenderMode(applyOnCamera);
            SetExternalCameraBehaviour(pivots, CAMERA_BEHAVIOUR.PARENT);
        }

		public void ChangeRemoteExternalPOToPI()
		{
			// Uses the pivot the PI camera currently holds and parents PO to it, so both views
			// match. A null pivot throws at pivot.gameObject.
			Pivot pivot = _pivotHandler.GetCurrentPIPivot(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.EXTERNAL);
			// Only PO's render mode changes here; PI is left as it is.
			SetExternalCameraRenderMode(APPLY_ON_CAMERA.PO_CAMERA);
			ChangeBehaviour(
				poCamera,
				CAMERA_BEHAVIOUR.PARENT,
				pivot.gameObject,
				pivot,
				PIVOT_TYPE.EXTERNAL);
			NotifyPivotChanged(poCamera, pivot, PIVOT_TYPE.EXTERNAL);
		}
		public void ChangeLocalExternalPOToPI()
		{
			Pivot pivot = _pivotHandler.GetCurrentPIPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.EXTERNAL);
			SetExternalCameraRenderMode(APPLY_ON_CAMERA.PO_CAMERA);
			ChangeBehaviour(
				poCamera,
				CAMERA_BEHAVIOUR.PARENT,
				pivot.gameObject,
				pivot,
				PIVOT_TYPE.EXTERNAL);
			NotifyPivotChanged(poCamera, pivot, PIVOT_TYPE.EXTERNAL);
		}

		public void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
		{
			_pivotHandler.NextPivot(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.DRIVING, applyOnCamera, out List<Pivot> pivots);

			SetExternalCameraRenderMode(applyOnCamera);
			SetExternalCameraBehaviour(pivots, CAMERA_BEHAVIOUR.PARENT);
		}
		public virtual void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
		{
			// Selecting PO reads pivots[1], so the handler must return at least two entries in
			// that case.
			_pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.DRIVING, applyOnCamera, out List<Pivot> pivots);

			SetExternalCameraRenderMode(applyOnCamera);

            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA))
            {
				// Unlike the external paths, this follows the main vehicle's model and uses the
				// driving pivot only as the pivot argument.
				ChangeBehaviour(
					mainCamera,
					CAMERA_BEHAVIOUR.SMOOTH_FOLLOW,
					_vehicleService.MainVehicle.Model3D,
					pivots[0],
					PIVOT_TYPE.DRIVING);
				NotifyPivotChanged(mainCamera, pivots[0], PIVOT_TYPE.DRIVING);
			}
			if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA))
			{
				ChangeBehaviour(
					poCamera,
					CAMERA_BEHAVIOUR.SMOOTH_FOLLOW,
					_vehicleService.MainVehicle.Model3D,
					pivots[1],
					PIVOT_TYPE.DRIVING);
				NotifyPivotChanged(poCamera, pivots[1], PIVOT_TYPE.DRIVING);
			}			  
		}

		public void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target)
		{
			SetExternalCameraRenderMode(applyOnCamera);

			// A null target keeps the previous free-camera target.
			if (target != null)
				freeCameraTarget = target;	

			//Apply free camera
			mainCamera.EnableFreeCameraInputEvents = ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA);
			poCamera.EnableFreeCameraInputEvents = ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA);

			if (mainCamera.EnableFreeCameraInputEvents)
			{
				ChangeBehaviour(
					mainCamera,
					CAMERA_BEHAVIOUR.FREE,
					freeCameraTarget,
					null,
					PIVOT_TYPE.EXTERNAL);
				// Reports a null pivot, since a free camera is attached to no pivot.
				NotifyPivotChanged(mainCamera, null, PIVOT_TYPE.EXTERNAL);
			}
			if (poCamera.EnableFreeCameraInputEvents)
			{
				ChangeBehaviour(
					poCamera,
					CAMERA_BEHAVIOUR.FREE,
					freeCameraTarget,
					null,
					PIVOT_TYPE.EXTERNAL);
				NotifyPivotChanged(poCamera, null, PIVOT_TYPE.EXTERNAL);
			}
		}
		
		private void SetExternalCameraBehaviour(List<Pivot> pivots, CAMERA_BEHAVIOUR behaviour)
		{
			// A null entry leaves that camera untouched, so the handler's list decides which
			// cameras change.
			if (pivots[0] != null)
			{
				ChangeBehaviour(
					mainCamera,
					behaviour,
					pivots[0].gameObject,
					pivots[0],
					PIVOT_TYPE.EXTERNAL);
				NotifyPivotChanged(mainCamera, pivots[0], PIVOT_TYPE.EXTERNAL);
			}
			if (pivots[1] != null)
			{
				ChangeBehaviour(
					poCamera,
					behaviour,
					pivots[1].gameObject,
					pivots[1],
					PIVOT_TYPE.EXTERNAL);
				NotifyPivotChanged(poCamera, pivots[1], PIVOT_TYPE.EXTERNAL);
			}
		}
		protected void SetExternalCameraRenderMode(APPLY_ON_CAMERA applyOnCamera)
		{
			if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA))
			{
				// The camera system skips the request when the camera already has this setting.
				_cameraSystem.ChangeRenderMode(mainCamera, settingsByType[LOGIC_CAMERAS.PI_EXTERNAL]);
			}
			if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA))
			{
				_cameraSystem.ChangeRenderMode(poCamera, settingsByType[LOGIC_CAMERAS.PO_EXTERNAL]);				
			}
		}
		protected void SetDrivingCameraRenderMode(APPLY_ON_CAMERA applyOnCamera)
		{
			if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA))
			{
				// Uses the driving and replay settings rather than the external ones.
				_cameraSystem.ChangeRenderMode(mainCamera, settingsByType[LOGIC_CAMERAS.PI_DRIVING_REPLAY]);
			}
			if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA))
			{
				_cameraSystem.ChangeRenderMode(poCamera, settingsByType[LOGIC_CAMERAS.PO_DRIVING_REPLAY]);
			}
		}
		#endregion	

		protected bool ApplyOnContains(APPLY_ON_CAMERA applyOn, APPLY_ON_CAMERA contains)
		{
			// Exact match or BOTH only. For example, BOTH contains PI_CAMERA is true, while
			// PO_CAMERA contains PI_CAMERA is false.
			return applyOn == contains || applyOn == APPLY_ON_CAMERA.BOTH;
		}           

		public override void EnableCameras(bool enable)
        {
            // The base handles its own cameras and PO is added here, so poCamera must already
            // exist, which means after CreateCameras.
            base.EnableCameras(enable);
            this.poCamera.EnableInstancedCameras(enable);
        }
        public override void EnableCamerasWithLayer(bool enable, string layer)
        {
            base.EnableCamerasWithLayer(enable, layer);
            this.poCamera.EnableInstancedCamerasWithLayer(enable, layer);
        }

		public bool IsCurrentPIPivotInLocal()
		{
            // When ObjectUtil.IsNotNull rejects the pivot, the answer is false without asking the
            // pivot handler.
            if (ObjectUtil.IsNotNull(PILogicCamera.CurrentBehaviour.Pivot))
				return _pivotHandler.IsPivotInLocal(PILogicCamera.CurrentBehaviour.Pivot);

			return false;
		}
		public bool IsCurrentPIPivotInRemote()
		{
            // A false result sends ChangePOViewToPI down its local branch.
            if (ObjectUtil.IsNotNull(PILogicCamera.CurrentBehaviour.Pivot))
                return _pivotHandler.IsPivotInRemote(PILogicCamera.CurrentBehaviour.Pivot);

            return false;
		}

		private CAMERA_TYPES CurrentPICameraMode()
		{
			//Check free camera (free behaviour on an external pivot)
			bool isFreeCamera = PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.FREE
							&& PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.EXTERNAL;
			//Check driving camera
			bool isDrivingCamera = false;
			// What counts as a driving camera depends on the mode: smooth follow in instructor
			// mode, parenting in replay mode, and never in any other mode. For example, in replay
			// mode PARENT on a DRIVING pivot gives DRIVING_CAMERA.
			if (simMode.IsInstructorMode())
			{
				isDrivingCamera = PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.DRIVING
								 && PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.SMOOTH_FOLLOW;
			}
			else if (simMode.IsReplayMode())
			{
				isDrivingCamera = PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.DRIVING
								 && PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.PARENT;
			}
			//Check external camera
			bool isExternalCamera = PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.EXTERNAL
								 && PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.PARENT;

            if (!isFreeCamera && !isDrivingCamera && !isExternalCamera)
                Debug.LogError("Not available PI camera mode found");

			// Free wins over driving, and driving wins over external. When nothing matches, the
			// error is logged and EXTERNAL_CAMERA is still returned.
			return isFreeCamera ? CAMERA_TYPES.FREE_CAMERA :
					isDrivingCamera ? CAMERA_TYPES.DRIVING_CAMERA :
					CAMERA_TYPES.EXTERNAL_CAMERA;
		}

		public void ChangePOViewToPI()
		{
			switch (CurrentPICameraMode())
			{
				case CAMERA_TYPES.FREE_CAMERA:					
					// Uses BOTH, so PI is set to free again as well, targeting the remote vehicle
					// if one is known.
					ActivateFreeCamera(APPLY_ON_CAMERA.BOTH, remoteVehicle);
					break;
				case CAMERA_TYPES.DRIVING_CAMERA:
					if (IsCurrentPIPivotInRemote())
						ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA.PO_CAMERA);
					else
						ChangeToLocalDrivingCamera(APPLY_ON_CAMERA.PO_CAMERA);
					break;
				case CAMERA_TYPES.EXTERNAL_CAMERA:
					if (IsCurrentPIPivotInRemote())
						ChangeRemoteExternalPOToPI();
					else
						ChangeLocalExternalPOToPI();
					break;
			}
		}
		public void UpdateCameras(CAMERA_TYPES optionSelected, APPLY_ON_CAMERA applyOnCamera, bool showStudentCamera)
		{
			switch (optionSelected)
			{
				case CAMERA_TYPES.FREE_CAMERA:						
					ActivateFreeCamera(applyOnCamera, remoteVehicle);
					break;
				case CAMERA_TYPES.DRIVING_CAMERA:
					// showStudentCamera selects remote pivots; otherwise local pivots are used.
					if (showStudentCamera)
						ChangeToRemoteDrivingCamera(applyOnCamera);
					else
						ChangeToLocalDrivingCamera(applyOnCamera);
					break;
				case CAMERA_TYPES.EXTERNAL_CAMERA:
					if (showStudentCamera)
						NextRemoteExternalCamera(applyOnCamera);
					else
						NextLocalExternalCamera(applyOnCamera);
					break;
			}
		}

        void GetRemoteVehicle()
        {
            // Null when there is no remote vehicle or it has no graphic. Removing the handler is a
            // no-op when it was never added, which is the case when this runs directly from
            // ResolveDependencies.
            remoteVehicle = _vehicleService.RemoteMotorVehicle?.GraphicVehicle?.gameObject;
            _vehicleService.OnRemoteVehicle -= GetRemoteVehicle;
        }

        public override void Dispose()
        {
            // A NetFinalize failure is logged and swallowed rather than rethrown. The cameras are
            // destroyed in FinalizeInScene, not here.
            try
            {
                //Network commands unregister
                NetFinalize();               
                
                Debug.Log("AWSPIPOCameraService Camera Service Disposed");
            }
            catch (Exception e)
            {
                Debug.LogError(logTag + string.Format(" Failed disposing camera service. Exception[{0}]", e.Message));
            }
        }

        public override void FinalizeInScene()
        {
            // Cameras
            behaviourByType.Clear();
            settingsByType.Clear();
            behaviourByType = null;
            settingsByType = null;
            if (mainCamera != null) UnityEngine.Object.Destroy(mainCamera.gameObject);
			if (poCamera != null) UnityEngine.Object.Destroy(poCamera.gameObject);
        }
    }
}
