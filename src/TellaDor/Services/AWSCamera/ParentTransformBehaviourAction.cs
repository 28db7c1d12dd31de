using UnityEngine;
using HutongGames.PlayMaker;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// On entering, parents this camera to the behaviour data's pivot (at the pivot's offsets for
	/// the data's pivot type), so the camera follows whatever carries the pivot.
	/// </summary>
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class ParentTransformBehaviourAction : BaseCameraBehaviourAction
	{
		public override void OnEnter()
		{
			base.OnEnter();
			var data = (AbstractCameraBehaviourData)cameraBehaviourData.Value;
			Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<ILogicCamera>().ChangePivot(data.Pivot, data.PivotType);
		}
	}
}
