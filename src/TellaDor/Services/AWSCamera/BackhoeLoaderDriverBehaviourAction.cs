/*
 * Drives the backhoe loader driver camera from a PlayMaker state. Injection reads the main
 * vehicle's BackhoeLoaderDescriptor and keeps its rotating seat, the backhoe dynamics and the
 * input service, and creates a "CameraTarget" object under the bucket axis. OnEnter reparents the
 * owner object, then moves it under the rotating seat and makes a "TargetFollower" child. Each
 * late update turns the seat toward a rotation chosen from the seat position and two lane buttons.
 * Without the descriptor the seat stays null, so OnEnter and OnLateUpdate stop early.
 */
namespace TellaDor.Services.AWSCamera
{
    using UnityEngine;

    using HutongGames.PlayMaker;
    using TellaDor.Services.Orchestrator.Game;
    using VehicleDynamics;
    using VehicleDynamics.Descriptors;
    using Zenject;
    using VehicleDynamics.AGX;

    [ActionCategory("JALTALOR Camera Behaviours")]
    public partial class BackhoeLoaderDriverBehaviourAction : BaseCameraBehaviourAction
    {
        public FsmGameObject Parent;
        public FsmBool ResetLocalPosition;
        public FsmBool ResetLocalRotation;
        public FsmFloat RotationLimitLeft;
        public FsmFloat RotationLimitRight;

        /// <summary>
        /// Used as the RotateTowards step in degrees per second: at 2, a 180 degree seat turn takes
        /// 90 seconds.
        /// </summary>
        public float timeSmooth = 2f;
        IInputService inputService;
        /// <summary>
        /// Set by OnEnter and cleared on the first late update, after the follower has been moved.
        /// </summary>
        bool _first = false;
        BackhoeLoaderDriverBehaviourData _behaviourData;

        GameObject _cachedObject;
        Transform _rotatingSeatTransform;
        private IBackhoeLoader backhoe;
        private GameObject _targetfollower;
        private Transform _target;
        private Transform _currentCameraTransform;

        [Inject]
        private void Resolve([InjectOptional] IVehicleService vehicleService, IContextService context, IInputService input)
        {
            // The vehicle service is optional, so a scene without a main vehicle leaves every
            // field null.
            if (vehicleService == null || vehicleService.MainVehicle == null)
                return;
            var descriptor = vehicleService.MainVehicle.Model3D.GetComponent<BackhoeLoaderDescriptor>();
            if(descriptor != null)
            {
                inputService = input;
                _rotatingSeatTransform = descriptor.RotatingSeat;
                backhoe = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IBackhoeLoader>();
                // The target sits 0.75 below and 0.5 ahead of the bucket axis, in the axis's local
                // space, so it moves with the bucket.
                var newTarget = new GameObject("CameraTarget");
                newTarget.transform.SetParent(descriptor.ExcavatorBucketAxis);
                newTarget.transform.ResetLocalTransform();
                newTarget.transform.localPosition = new Vector3(0, -.75f, .5f);
                _target = newTarget.transform;
            }
        }

        public override void OnPreprocess()
        {
            base.OnPreprocess();
            // PlayMaker only calls OnLateUpdate when HandleLateUpdate is set.
            Fsm.HandleLateUpdate = true;
        }

        public override void OnEnter()
        {
            _first = true;
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                // With no Parent value the object is moved to the scene root.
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
            
			var data = this.cameraBehaviourData.Value;
			// A data object of another type throws here; a null value casts to null.
			_behaviourData = (BackhoeLoaderDriverBehaviourData)data;
			if (_rotatingSeatTransform == null)
				return;

			// This parent replaces the one set above whenever a rotating seat exists.
			_cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);
			_cachedObject.transform.parent = _rotatingSeatTransform;

            _currentCameraTransform = _cachedObject.transform;
            // Starting from the seat's current rotation avoids a jump before the first target is
            // computed.
            _targetRotation = _rotatingSeatTransform.localRotation;

            // The follower is created once per action and reused when the state is entered again.
            if (_targetfollower == null)
            {
                _targetfollower = new GameObject("TargetFollower");
                _targetfollower.transform.SetParent(_currentCameraTransform);
                _targetfollower.transform.ResetLocalTransform();
            }
		}
		public override void OnLateUpdate()
		{
            if (_rotatingSeatTransform == null)
                return;
            if(_first)
            {
                // Moves the follower from under the camera to the camera's parent, the rotating
                // seat.
                _targetfollower.transform.SetParent(_currentCameraTransform.parent);
                _first = false;
            }
            DoRotatingSeatBehaviour();
		}

		private void DoRotatingSeatBehaviour()
        {
            // When backhoe is null the last target rotation is kept.
            if (ObjectUtil.IsNotNull(backhoe))
            {
                _targetRotation = CalculateTargetRotation();
            }

            if (_rotatingSeatTransform.localRotation != _targetRotation)
            {
                // Eases the seat toward the target by at most deltaTime * timeSmooth degrees per
                // frame.
                _rotatingSeatTransform.localRotation = Quaternion.RotateTowards(_rotatingSeatTransform.localRotation, _targetRotation, Time.deltaTime * timeSmooth);
            }

            if (ObjectUtil.IsNotNull(backhoe) && backhoe.SeatPosition == BackhoeLoader.SeatPositionType.front)
            {
                // In the front seat the camera's own rotation also eases back to straight ahead.
                _currentCameraTransform.localRotation = Quaternion.RotateTowards(_currentCameraTransform.localRotation, Quaternion.identity, Time.deltaTime * timeSmooth);
            }
        }

        /// <summary>
        /// In the front seat the left lane button wins over the right: with RotationLimitLeft 45 it
        /// yields a yaw of -45; no button yields identity; any other seat position yields a yaw of
        /// 180.
        /// </summary>
        private Quaternion CalculateTargetRotation()
        {
            if (backhoe.SeatPosition == BackhoeLoader.SeatPositionType.front)
            {
                if ((inputService.GetButton((int)AcionEnum.LANEONE_P)))
                {
                    return Quaternion.Euler(0, -RotationLimitLeft.Value, 0);
                }
                if ((inputService.GetButton((int)AcionEnum.LANETWO_P)))
                {
                    return Quaternion.Euler(0, RotationLimitRight.Value, 0);
                }
                return Quaternion.identity;
            }
            return Quaternion.Euler(0, 180, 0);
        }

        private void DoExcavatorFollowingCameraBehaviour()
        {
            if(backhoe.SeatPosition == BackhoeLoader.SeatPositionType.back)
            {
                _targetfollower.transform.LookAt(_target);
                var rotation = Quaternion.Euler(_targetfollower.transform.localRotation.eulerAngles.x, 
                    _currentCameraTransform.localRotation.eulerAngles.y, 
                    _currentCameraTransform.localRotation.eulerAngles.z);
                _currentCameraTransform.localRotation = Quaternion.RotateTowards(_currentCameraTransform.localRotation, rotation, Time.deltaTime * timeSmooth);
            }
        }
    }
}
