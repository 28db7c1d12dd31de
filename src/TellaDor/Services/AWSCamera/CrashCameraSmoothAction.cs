using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Chase camera that trails a target at Distance behind and Height above, damping yaw and
	/// height separately.
	/// </summary>
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class CrashCameraSmoothAction : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;
		public FsmGameObject targetObject;
		public FsmFloat Distance;
		public FsmFloat Height;
		public FsmFloat RotationDamping;
		public FsmFloat HeightDamping;

		private GameObject cachedOwnerObject;
		private Transform myTransform;
		private Transform targetTransform;

		public override void OnEnter()
		{
			cachedOwnerObject = Fsm.GetOwnerDefaultTarget(gameObject);
			myTransform = cachedOwnerObject.transform;
			// targetObject must be set before entry; its transform is cached once.
			targetTransform = targetObject.Value.transform;
		}

		public override void OnLateUpdate()
		{
			if (ObjectUtil.IsNull(myTransform) || ObjectUtil.IsNull(targetTransform))
				return;
			
			// Snap to the target if the camera is too far away
			if (Mathf.Abs(Vector3.Distance (myTransform.position, targetTransform.position)) > Mathf.Abs(Distance.Value) + 20)
			{
				myTransform.position = targetTransform.position + new Vector3(0, Height.Value, 0);
				myTransform.rotation = targetTransform.rotation;
			}

			// Calculate the current rotation angles
			var wantedRotationAngle = targetTransform.eulerAngles.y;
			var wantedHeight = targetTransform.position.y + Height.Value;

			var currentRotationAngle = myTransform.eulerAngles.y;
			var currentHeight = myTransform.position.y;
			// Damping values are rates per second, so a factor above 1 per frame reaches the
			// wanted value at once.
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, RotationDamping.Value * Time.deltaTime);
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, HeightDamping.Value * Time.deltaTime);

			// Convert the angle into a rotation
			var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			myTransform.position = targetTransform.position;
			// Only the damped yaw sets the offset direction, so the target's pitch and roll do not
			// swing the camera.
			myTransform.position -= currentRotation * Vector3.forward * Distance.Value;

			// Set the height of the camera
			myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);

			// Always look at the target
			myTransform.LookAt (targetTransform);
		}
	}
}
