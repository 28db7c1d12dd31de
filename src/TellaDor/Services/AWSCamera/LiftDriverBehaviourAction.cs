/*
 * Driver-view action for a vehicle with a fork. On entry it reparents the owner, optionally
 * resetting its local pose, picks one of the owner's child cameras by index, and adds the
 * G_UserVehicle layer to the second camera's culling mask. Each LateUpdate then holds the first
 * camera 0.25 below the fork visual's height without changing its x or z. Resolve sets the fork
 * target and camera index, so it must run before OnEnter.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.AWSCamera
{
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class LiftDriverBehaviourAction : BaseCameraBehaviourAction
	{
		public FsmGameObject parent;
		public FsmBool resetLocalPosition;
		public FsmBool resetLocalRotation;

		Transform myTransform;
		Transform target;
		GameObject targetCalc;
		Vector3 auxInitialTargetPosition;
		Camera currentCamera;
		Camera[] cameras;

		[Inject]
		void Resolve(IVehicleService vehicleService, IContextService context, IInputService inputService){

			IFork fork = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
			target = fork.GetVisual();

			// For this one VEHICLE_TYPE value the second child camera becomes the current one.
			// Otherwise index 0 is used.
			if (context.OriginalExerciseParameteres ["VEHICLE_TYPE"].Equals("STILL_FMX_20"))
			{
				indexCamera = 1;
			}

		}

        public override void OnEnter()
        {
			GameObject cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);

			if (cachedObject != null) {

				cachedObject.transform.parent = parent.Value == null ? null : parent.Value.transform;
				if (resetLocalPosition.Value) {
					cachedObject.transform.localPosition = Vector3.zero;
				}
				if (resetLocalRotation.Value) {
					cachedObject.transform.localRotation = Quaternion.identity;
				}
			}
			
			var behaviour = cameraBehaviourData.Value;

			// GetComponentsInChildren also searches the owner itself. Indices 0 and 1 are both
			// used, so at least two cameras are required.
			cameras = cachedObject.GetComponentsInChildren<Camera>();

			currentCamera = cameras [indexCamera];
			myTransform = currentCamera.transform;

			auxInitialTargetPosition = cameras [0].transform.position;

			if (targetCalc == null) {
				targetCalc = new GameObject ();
				targetCalc.transform.SetParent(myTransform.parent);
			}

			cameras [1].cullingMask |= 1 << LayerMask.NameToLayer ("G_UserVehicle");

			base.OnEnter();
        }

		public override void OnLateUpdate ()
		{
			cameras [0].gameObject.transform.position = new Vector3 (cameras [0].gameObject.transform.position.x, target.position.y - downDistance, cameras [0].gameObject.transform.position.z);
		}

		float downDistance = 0.25f; 
		int indexCamera = 0;


		public bool IsVisibleToCamera(Transform transform) 
		{
			var viewportPoint = currentCamera.WorldToViewportPoint(transform.position);
			return viewportPoint.x >= 0f && viewportPoint.y >= 0f && viewportPoint.x <= 1f && viewportPoint.y <= 1f && viewportPoint.z >= 0;
		}
	}
}
