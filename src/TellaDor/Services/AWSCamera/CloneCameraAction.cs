/*
 * Each LateUpdate copies transform data between the owner object and the Target of the
 * SimpleCameraBehaviourData held in the behaviour variable. OnEnter must run first to resolve both
 * transforms, and the explicit cast throws if another data type is stored.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace TellaDor.Services.AWSCamera
{
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class CloneCameraAction : BaseCameraBehaviourAction
	{
		GameObject cachedObject;
		Transform myTransform;

		GameObject cachedTarget;
		Transform targetTransform;

		SimpleCameraBehaviourData behaviourData = null;

		public override void OnEnter()
		{
			base.OnEnter();
			var behaviour = cameraBehaviourData.Value;
			behaviourData = (SimpleCameraBehaviourData)behaviour;
			cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);
			myTransform = cachedObject.transform;

			cachedTarget = behaviourData.Target;
			targetTransform = cachedTarget.transform;
		}

		public override void OnLateUpdate()
		{
			TransformUtils.CopyTransform (myTransform, targetTransform);
		}
	}
}
