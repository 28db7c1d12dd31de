/*
 * Head-out view action. While EnableBehaviour is true, each update slerps the owner's local
 * rotation toward a yaw limit for the left or right camera button, and toward a pitch limit for up
 * or down, holding the other axis at its current value. The four buttons are tested independently.
 * When two are held, both steps apply in the same frame, and the later one starts from the earlier
 * one's result. A handler subscribed in OnEnter and removed in OnExit stores the head-out pivot's
 * rotation offset in initialRotation.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;

namespace TellaDor.Services.AWSCamera
{
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class HeadOutBehaviourAction : BaseCameraBehaviourAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;
		public FsmFloat RotationSmoothness;
		public FsmFloat RotationLimitLeft;
		public FsmFloat RotationLimitRight;
		public FsmFloat RotationLimitUp;
		public FsmFloat RotationLimitDown;

		public FsmBool EnableBehaviour;

		bool leftPressed;
		bool rightPressed;
		bool upPressed;
		bool downPressed;

		Transform cameraTransform;
		/// <summary>
		/// Kept as Euler angles. It is filled from the owner on entry and from the pivot's
		/// RotationOffset on head-out pivot changes.
		/// </summary>
		Vector3 initialRotation;

		IInputService _inputService;
		IAWSCameraService _cameraService;

		[Inject]
		void Resolve(IInputService inputService, IAWSCameraService cameraService)
		{
			_inputService = inputService;
			_cameraService = cameraService;
		}

		public override void OnEnter()
		{
			base.OnEnter();

			GameObject cachedOwnerObject = Fsm.GetOwnerDefaultTarget(gameObject);
			cameraTransform = cachedOwnerObject.transform;
			initialRotation = cameraTransform.localEulerAngles;
			_cameraService.OnCameraPivotChanged += UpdateCameraPivot;
		}

		public override void OnExit() {
			_cameraService.OnCameraPivotChanged -= UpdateCameraPivot;
		}



		void UpdateCameraPivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
		{
			if (type == PIVOT_TYPE.HEAD_OUT)
				initialRotation = pivot.GetPivotTypeInfo(PIVOT_TYPE.HEAD_OUT).RotationOffset;
		}

		public override void OnUpdate()
		{
			if (!EnableBehaviour.Value) return;
			
			leftPressed = _inputService.GetButton(ButtonActions.CAMERA_LEFT);
			rightPressed = _inputService.GetButton(ButtonActions.CAMERA_RIGHT);
			upPressed = _inputService.GetButton(ButtonActions.CAMERA_UP);
			downPressed = _inputService.GetButton(ButtonActions.CAMERA_DOWN);

			// The left target is the negated left limit and the right target the positive right
			// limit: a limit of 30 makes the left target yaw −30 degrees. Pitch stays at its
			// current value, so the turn keeps any tilt.
			if (leftPressed)
				cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(cameraTransform.localEulerAngles.x, -RotationLimitLeft.Value, 0)), RotationSmoothness.Value * Time.deltaTime);
				
			if (rightPressed)
				cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(cameraTransform.localEulerAngles.x, RotationLimitRight.Value, 0)), RotationSmoothness.Value * Time.deltaTime);
				
			// Up uses the negated limit because a negative X rotation in Unity tilts the view
			// upward.
			if (upPressed)
				cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(-RotationLimitUp.Value, cameraTransform.localEulerAngles.y, 0)), RotationSmoothness.Value * Time.deltaTime);
				
			if (downPressed)
				cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(RotationLimitDown.Value, cameraTransform.localEulerAngles.y, 0)), RotationSmoothness.Value * Time.deltaTime);
		}
	}
}
