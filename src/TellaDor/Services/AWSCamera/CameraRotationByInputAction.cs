/*
 * PlayMaker state action that swings the owner object's local yaw toward a left or right limit
 * while the matching camera button is held, and eases it back to a rest rotation when neither is
 * held. The rest rotation is captured on entry. A handler subscribed in OnEnter and removed in
 * OnExit replaces it whenever the camera service reports a driving pivot change.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;

namespace TellaDor.Services.AWSCamera
{
	[ActionCategory("JALTALOR Camera Behaviours")]
	public partial class CameraRotationByInputAction : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;
		public FsmFloat RotationSmoothness;
		public FsmFloat RotationLimitLeft;
		public FsmFloat RotationLimitRight;
		public FsmBool EnableBehaviour;

		bool leftPressed;
		bool rightPressed;
		Transform cameraTransform;

		IInputService inputService;
		IAWSCameraService cameraService;

		/// <summary>
		/// Zenject supplies both services here, and this has to happen before OnEnter, which
		/// dereferences the camera service to subscribe.
		/// </summary>
		[Inject]
		void Resolve(IInputService input, IAWSCameraService cs)
		{
			inputService = input;
			cameraService = cs;
		}

		public override void OnEnter()
		{
			GameObject cachedOwnerObject = Fsm.GetOwnerDefaultTarget(gameObject);
			cameraTransform = cachedOwnerObject.transform;
			initialRotation = cameraTransform.localRotation;
			cameraService.OnCameraPivotChanged += UpdateCameraPivot;
		}

		public override void OnExit()
		{
			cameraService.OnCameraPivotChanged -= UpdateCameraPivot;
		}

		void UpdateCameraPivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
		{
			// Other pivot types are ignored. Only the driving pivot's rotation offset becomes the
			// new rest rotation.
			if (type == PIVOT_TYPE.DRIVING)
			{
				initialRotation = Quaternion.Euler(pivot.GetPivotTypeInfo(PIVOT_TYPE.DRIVING).RotationOffset);
			}
		}

		public override void OnUpdate()
		{
			if (!EnableBehaviour.Value) return;
			
			leftPressed = inputService.GetButton(ButtonActions.CAMERA_LEFT);
			rightPressed = inputService.GetButton(ButtonActions.CAMERA_RIGHT);

			// Left wins when both buttons are held. Slerp with smoothness × deltaTime covers a
			// fraction of the remaining angle each frame: for example, 5 × 0.02 = 0.1, so 10%. A
			// product of 1 or more reaches the target at once, because Slerp clamps t.
			if (leftPressed)
			{
				cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(0, -RotationLimitLeft.Value, 0)), RotationSmoothness.Value * Time.deltaTime);
			}
			else if (rightPressed)
			{
				cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(0, RotationLimitRight.Value, 0)), RotationSmoothness.Value * Time.deltaTime);
			}
			else
			{
				cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, initialRotation, RotationSmoothness.Value * Time.deltaTime);
			}
		}
	}
}
