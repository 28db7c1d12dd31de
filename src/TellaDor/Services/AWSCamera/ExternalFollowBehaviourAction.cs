using UnityEngine;
using HutongGames.PlayMaker;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Places the camera at the pivot's local offset in a space that follows only the target's
	/// position and yaw, then builds pitch and yaw from the target's angles plus the offset.
	/// </summary>
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class ExternalFollowBehaviourAction : BaseCameraBehaviourAction
	{
		GameObject cachedObject;
		Transform myTransform;

		GameObject cachedTarget;
		Transform targetTransform;

		Pivot currentPivot;
		Vector3 currentOffsetPosition;
		Quaternion currentOffsetRotation;

		FollowTransformBehaviourData behaviourData = null;

		public override void OnEnter()
		{
			base.OnEnter();
			var behaviour = cameraBehaviourData.Value;
			behaviourData = (FollowTransformBehaviourData)behaviour;
			cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);
			myTransform = cachedObject.transform;

			cachedTarget = behaviourData.Target;
			targetTransform = cachedTarget.transform;
			// The pivot is read from the target object, while the offsets come from the behaviour
			// data's own pivot transform.
			currentPivot = cachedTarget.GetComponent<Pivot>();
		
			// Offsets are read once on entry, so later pivot moves are not picked up until the
			// state is re-entered.
			currentOffsetPosition = behaviourData.Pivot.transform.localPosition;
			currentOffsetRotation = behaviourData.Pivot.transform.localRotation;

		}

		public override void OnLateUpdate()
		{
			
			if (targetTransform == null) return;


			// Dropping pitch and roll keeps the camera level when the target tilts on slopes.
			Quaternion targetRotationHelper = Quaternion.Euler(0, targetTransform.rotation.eulerAngles.y, 0);    	// Create a rotation using only the YAW of the target 
			Matrix4x4 directionHelperMatrix = Matrix4x4.TRS (targetTransform.position, targetRotationHelper, Vector3.one); 	// Create TRS
			myTransform.position = directionHelperMatrix.MultiplyPoint3x4(currentOffsetPosition);  		// Calculate the position of the camera based solely on this offset position applied in the previously defined space.


			float rotationX = CalculateRotation (targetTransform.rotation.eulerAngles.x, currentOffsetRotation.eulerAngles.x);
			float rotationY = CalculateRotation (targetTransform.rotation.eulerAngles.y, currentOffsetRotation.eulerAngles.y); // Calculate the value of each euler angle manually to avoid the 180 degree inversion that may happen when rotating the character directly with the world;

			// Roll is always zero here.
			Quaternion rotation = Quaternion.Euler(rotationX, rotationY , 0f);       // Create the rotation
			myTransform.rotation = rotation;  // and apply it


		}

		float CalculateRotation(float targetAngle, float offsetAngle)
		{
			float result;

			result = targetAngle > 180 ? targetAngle : targetAngle - 360;
			result += offsetAngle;
			result = result > 180 ? result : result - 360 ;
			return result;
		}
	}
}
