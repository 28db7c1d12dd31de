/*
 * Drives the forklift follower camera from a PlayMaker state. Injection keeps the camera service,
 * the lifter dynamics and, from a ForkCameraFollowerDescriptor, the look target and the
 * environment camera index. OnEnter reparents the owner object, then takes that camera and creates
 * a "TargetFollower" beside it, recording the camera's starting rotation. Each late update aims
 * the follower at the target and eases the camera toward the follower's rotation while the lift
 * value is at least 2.5, and back to the starting rotation otherwise.
 */
namespace TellaDor.Services.AWSCamera
{
    using UnityEngine;

    using HutongGames.PlayMaker;
    using TellaDor.Services.Orchestrator.Game;
    using VehicleDynamics;
    using VehicleDynamics.Descriptors.Algoryx;
    using Zenject;
    using VehicleDynamics.Descriptors;
    using VehicleDynamics.AGX;

    public partial class LiftAGXDriverCameraBehaviourAction : BaseCameraBehaviourAction
    {
        public FsmGameObject Parent;
        public FsmBool ResetLocalPosition;
        public FsmBool ResetLocalRotation;

        /// <summary>
        /// RotateTowards step in degrees per second.
        /// </summary>
        public float timeSmooth = 1.2f;
        private bool _first = true;
        IInputService _input;
        private Transform _myTransform;
        MachineryDriverBehaviourData _behaviourData;

        private Transform _target;
        private Transform _fork;

        private GameObject _targetCalc;
        private Camera _currentCamera;

        /// <summary>
        /// Index into the main logic camera's environment cameras; stays 1 unless a descriptor sets
        /// it.
        /// </summary>
        int _indexCamera = 1;
        private ILifterAGX _lifter;
        private IAWSCameraService _cameraService;

        public override void OnEnter()
        {
            _first = true;
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                go.transform.parent = Parent.Value == null ? null : Parent.Value.transform;
                if (ResetLocalPosition.Value)
                {
                    go.transform.localPosition = Vector3.zero;
                }

                if (ResetLocalRotation.Value)
                {
                    go.transform.localRotation = Quaternion.identity;
                }
            }

            var cameraBehaviourData = this.cameraBehaviourData.Value;
			_currentCamera = _cameraService.MainLogicCamera.EnvironmentCameras[_indexCamera];
            _myTransform = _currentCamera.transform;
            if (_targetCalc == null)
            {
                _targetCalc = new GameObject("TargetFollower");
                // The follower shares the camera's parent, so its local rotation can be used
                // directly as the camera's target local rotation.
                _targetCalc.transform.SetParent(_myTransform.parent);
                _targetCalc.transform.ResetLocalTransform();
                // Recorded only when the follower is first created, so later entries return to the
                // rotation of the first one.
                _originalRotation = _currentCamera.transform.localRotation;
            }
            base.OnEnter();
        }

        public override void OnLateUpdate()
        {
            _targetCalc.transform.LookAt(_target);
            if (_lifter.LiftValue >= 2.5f)
            {
                // At 1.2 degrees per second, a 30 degree tilt takes 25 seconds.
                _myTransform.localRotation = Quaternion.RotateTowards(_myTransform.localRotation, _targetCalc.transform.localRotation, Time.deltaTime * timeSmooth);
            }
            else
            {
                // The check skips the call once the camera is back at its starting rotation.
                if (_myTransform.localRotation != _originalRotation)
                _myTransform.localRotation = Quaternion.RotateTowards(_myTransform.localRotation, _originalRotation, Time.deltaTime * timeSmooth);
            }

        }

        [Inject]
        private void Resolve([InjectOptional] IVehicleService vehicleService,
            IContextService context,
            IInputService inputService,
            IAWSCameraService cameraService)
        {
            // With no main vehicle, _lifter and _target stay null, and OnLateUpdate would fail.
            _cameraService = cameraService;
            if (vehicleService == null || vehicleService.MainVehicle == null)
                return;
            var descriptor = vehicleService.MainVehicle.Model3D.GetComponent<ForkCameraFollowerDescriptor>();
            // The lifter is taken even when the descriptor is missing.
            _lifter = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifterAGX>();
            if (descriptor != null)
            {
                _input = inputService;
                _target = descriptor.CameraTarget;
                _indexCamera = descriptor.FollowerCameraIndex;
            }
        }
    }
}
