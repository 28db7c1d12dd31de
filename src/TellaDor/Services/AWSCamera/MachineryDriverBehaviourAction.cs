/*
 * Driver-view action for excavators and excavator loaders. Resolve creates a CameraTarget object
 * one unit below the bucket axis, or below the rear bucket axis for a loader. OnEnter reparents
 * the owner and, on first entry, creates TargetFollower and InitialReference siblings under the
 * owner's parent. Each LateUpdate aims TargetFollower at the bucket target and copies only its
 * pitch onto the camera, keeping the camera's own yaw and roll. The first frame after entry snaps,
 * and later frames turn at most timeSmooth degrees per second.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;
using VehicleDynamics;
using static VehicleDynamics.Utils;

namespace TellaDor.Services.AWSCamera
{
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class MachineryDriverBehaviourAction : BaseCameraBehaviourAction
	{
		public FsmGameObject parent;
		public FsmBool resetLocalPosition;
		public FsmBool resetLocalRotation;
		/// <summary>
		/// RotateTowards takes a maximum angle that is scaled by deltaTime, so this value is in
		/// degrees per second: 2 × 0.02 = 0.04 degrees in a 50 fps frame.
		/// </summary>
		public float timeSmooth = 2f;

		IVehicleService vehicleService;
		bool outOfFrustum = false;
		bool exiting = false;
		bool first = true;
		bool flag = true;
		float t = 0f;

		GameObject cachedObject;
		Transform myTransform;
		Transform _originalReferenceTransform;
		Quaternion originalRotation;
		MachineryDriverBehaviourData behaviourData = null;

		Transform target;
		Transform fork;
		GameObject targetCalc;
		Camera currentCamera;
		int indexCamera = 1;
		IInputService input;

        [Inject]
        void Resolve([InjectOptional] IVehicleService vehicleService,IContextService context,IInputService inputService){

			// With no vehicle service or main vehicle, nothing is set and target stays null.
			if (vehicleService == null || vehicleService.MainVehicle == null) return;
            ExcavatorDescriptor excavator = vehicleService.MainVehicle.Model3D.GetComponent<ExcavatorDescriptor>();
			ExcavatorLoaderDescriptor loader = vehicleService.MainVehicle.Model3D.GetComponent<ExcavatorLoaderDescriptor>();

				if (excavator != null) {
				GameObject cameraTarget = new GameObject ("CameraTarget");
				cameraTarget.transform.SetParent (excavator.bucketAxis);
				cameraTarget.transform.ResetLocalTransform ();
				cameraTarget.transform.localPosition = new Vector3(0f, -1f, 0f);
				target = cameraTarget.transform;
				input = inputService;
			}

				// If the model carries both descriptors, the loader's rear bucket axis wins
				// because it is assigned second.
				if (loader != null)
				{
					GameObject cameraTarget = new GameObject("CameraTarget");
					cameraTarget.transform.SetParent(loader.rearBucketAxis);
					cameraTarget.transform.ResetLocalTransform();
					cameraTarget.transform.localPosition = new Vector3(0f, -1f, 0f);
					target = cameraTarget.transform;
					input = inputService;
				}

		}

		public override void OnEnter()
		{
            first = true;
			GameObject ownerObject = Fsm.GetOwnerDefaultTarget(gameObject);

			if (ownerObject != null) {

				ownerObject.transform.parent = parent.Value == null ? null : parent.Value.transform;
				if (resetLocalPosition.Value) {
					ownerObject.transform.localPosition = Vector3.zero;
				}
				if (resetLocalRotation.Value) {
					ownerObject.transform.localRotation = Quaternion.identity;
				}
			}
			
			var behaviour = cameraBehaviourData.Value;

			behaviourData = (MachineryDriverBehaviourData)behaviour;
			cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);
			myTransform = cachedObject.transform;

			// These helpers are created once per action instance, so later entries reuse them
			// under the first entry's parent.
			if (targetCalc == null) {
				targetCalc = new GameObject ("TargetFollower");
				targetCalc.transform.SetParent(myTransform.parent);
				targetCalc.transform.ResetLocalTransform ();
				GameObject reference = new GameObject ("InitialReference");
				reference.transform.SetParent (myTransform.parent);
				reference.transform.ResetLocalTransform ();
				reference.transform.rotation = myTransform.rotation;
				_originalReferenceTransform = reference.transform;
			}

			if (!flag)
				myTransform.rotation = originalRotation;
			
			base.OnEnter();
		}

		public override void OnLateUpdate()
		{
			if (first) {
				// targetCalc shares the camera's parent, so its local Euler X is the pitch toward
				// the target in that parent space. That pitch is copied into the camera's local
				// rotation.
				targetCalc.transform.LookAt (target);

				myTransform.localRotation = Quaternion.Euler(targetCalc.transform.localRotation.eulerAngles.x, myTransform.localRotation.eulerAngles.y,myTransform.localRotation.eulerAngles.z);
				
				first = false;
			} else {
				targetCalc.transform.LookAt (target);

				Quaternion targetCamera = Quaternion.Euler(targetCalc.transform.localRotation.eulerAngles.x, myTransform.localRotation.eulerAngles.y, myTransform.localRotation.eulerAngles.z);
				myTransform.localRotation = Quaternion.RotateTowards (myTransform.localRotation, targetCamera, Time.deltaTime * timeSmooth);
			}

		}
	}

}
