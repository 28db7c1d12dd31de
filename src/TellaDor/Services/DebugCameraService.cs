/*
 * Camera service that gives camera control to a VPCameraController instead of logic cameras.
 * InitializeInScene aims the controller at the main vehicle model and its "Camera Pivot"
 * descendant. It then destroys the objects of every other controller, deactivates every other
 * camera's object and reports ready. Most interface members are empty or return null, so callers
 * that switch pivots or behaviours get no effect.
 */
using System.Linq;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics;
using Perception;
using UnityEngine.XR;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Guarantees that the VPCameraController fetched in InitializeInScene exists on this object.
    /// </summary>
    [RequireComponent(typeof(VPCameraController))]
    public class DebugCameraService : MonoBehaviour, IAWSCameraService
    {
        private VPCameraController cameraController = null;

        /// <summary>
        /// Zenject sets this field, and it must be set before InitializeInScene reads MainVehicle
        /// through it.
        /// </summary>
        [Inject] private IVehicleService vehicleService = null;

        public string ServiceName => nameof(DebugCameraService);
        public GameObject CurrentPivot { get; private set; }
        public ILogicCamera MainLogicCamera { get; private set; }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;

        /// <summary>
        /// Both accessors discard the handler, so subscribers are never stored and this event never
        /// fires.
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

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            cameraController = GetComponent<VPCameraController>();

            var vehicleParent = FindMainVehicle();
            cameraController.target = vehicleParent;
            // FindCameraPivot returns null when no descendant is named "Camera Pivot", and
            // attachTarget is then left null.
            cameraController.driver.attachTarget = FindCameraPivot("Camera Pivot", cameraController.target);

            // Destroys whole game objects rather than just the controller components, so anything
            // else on those objects goes with them.
            DestroyOtherCameraController();

            // Only cameras on the controller's own object stay active. Every other camera,
            // including any on the vehicle, has its game object deactivated.
            DeactivateOtherCameras();

            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady.Invoke(this);
            }
        }

        private Transform FindMainVehicle() => vehicleService.MainVehicle.Model3D.transform;

        private Transform FindCameraPivot(string cameraPivotName, Transform vehicleParent)
        {
            // The search includes vehicleParent itself and skips inactive objects. The first
            // matching name in hierarchy order is returned.
            return vehicleParent.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == cameraPivotName);
        }

        private void DestroyOtherCameraController()
        {
            var cameras = FindObjectsOfType<VPCameraController>();
            cameras.Where(controller => controller != cameraController).ToList().ForEach(controller => Destroy(controller.gameObject));
            Debug.LogWarning(cameras.Length + " cameras has been destroyed by DebugCameraService");
        }

        private void DeactivateOtherCameras()
        {
            var cameras = FindObjectsOfType<Camera>();
            // Cameras are compared by game object, so a camera sharing the controller's object is
            // kept.
            cameras.Where(camera => camera.gameObject != cameraController.gameObject).ToList()
                .ForEach(camera => camera.gameObject.SetActive(false));
        }

        public void FinalizeInScene()
        {
        }

        #region Unimplemented

        public Transform MainCamera { get; private set; }

        public void OnExerciseEndInScene() { }

        public void SetDrivingCamera() { }

        public void SetCamera(PIVOT_TYPE pivotType) { }

        public void SetCamera(PIVOT_TYPE pivotType, int position) { }

        public void RequestConfiguration() { }

        /// <summary>
        /// Always returns null, so callers must not dereference the result.
        /// </summary>
        public Pivot NextPivot(PIVOT_TYPE pType) => null;

        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot) { }

        public void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot) { }

        public void ChangeToCameraAndPivot(int posCamera, PIVOT_TYPE pivotType) { }

        public void EnableCameras(bool enable) { }

        public void EnableCamerasWithLayer(bool enable, string layer) { }

        public void OnBreathalyerLevel(BreathalyzerLevel level) { }

        public void OnTirednessLevel(TirednessLevel level) { }

        public void OnNextBreathalyerLevel(bool nextLevel) { }

        public void OnNextTirednessLevel(bool nextLevel) { }

        /// <summary>
        /// The only member in this region that reads live state; it reports XRDevice.isPresent.
        /// </summary>
        public bool IsVR()
        {
            return XRDevice.isPresent;
        }

        public CameraPerceptionController PerceptionController => null;

        public Collider CameraCollider => null;

        public event CameraPivotChanged OnCameraPivotChanged;

        public event LogicCameraCreated OnCameraCreated;

        public event CeilingChanged OnCeilingChanged;

        public void EnablePassengerCamera(bool enable) { }

        #endregion
    }
}
