/*
 * Motorbike rider-view action. Each LateUpdate places the camera at the driver head offset in a
 * frame built from the target's position, pitch and yaw, shifted along that frame's forward axis
 * by the platform's longitudinal acceleration. It then sets the local rotation to the body's local
 * pitch and yaw, with a roll equal to lean input times the maximum lean. Lean, sensor and brake
 * components are fetched when the vehicle service reports the vehicle ready. Late updates do
 * nothing until the lean controller exists.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;
using VehicleDynamics;
using VehicleDynamics.Sensor;

namespace TellaDor.Services.AWSCamera
{
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class MotorbikeDriverBehaviourAction : BaseCameraBehaviourAction
	{
		public FsmFloat bodyMaxLean;
		public FsmFloat accelerationSmoothness;

		IMotorcycleLean leanController;
		IVehicleService vehicleService;
		GameObject cachedObject;
		Transform myTransform;

		GameObject cachedTarget;
		Transform targetTransform;
		MotorBikeDriverBehaviourData behaviourData = null;
		ISensorController sensors;
		private IVehicleBrakes brakes;
		Vector3 driverHeadOffset;

		[Inject]
		void Resolve(IVehicleService vehicleService){
			this.vehicleService = vehicleService;

			// Components are looked up in the ready callback, not here. OnLateUpdate treats a null
			// lean controller as not ready.
			vehicleService.SubscribeVehicleReady (OnVehicleReady);

		}

		void OnVehicleReady(){

			if (vehicleService.MainVehicle == null) return;
			leanController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IMotorcycleLean>();
			sensors = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
			brakes = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleBrakes>();
		}

		public override void OnEnter()
		{
			base.OnEnter();
			var behaviour = cameraBehaviourData.Value;

			behaviourData = (MotorBikeDriverBehaviourData)behaviour;
			cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);
			myTransform = cachedObject.transform;

			cachedTarget = behaviourData.Target;
			targetTransform = cachedTarget.transform;

			// Replaces the action's bodyMaxLean with the target's BodyLeanDescriptor value on each
			// entry.
			bodyMaxLean = cachedTarget.gameObject.GetComponent<BodyLeanDescriptor> ().bodyMaxLean;
			PivotTypeIsUsed pivotTypeInfo = behaviourData.Pivot.GetPivotTypeInfo(behaviourData.PivotType);
			driverHeadOffset = pivotTypeInfo.PositionOffset;
		}

		public override void OnLateUpdate()
		{
			if (leanController == null) return;

			if (myTransform == null || targetTransform == null)
				return;

			// The sign is +1 only when the rear brake exceeds the front brake and the front is
			// under 0.05. Rear 0.6 with front 0 gives +z; rear 0.2 with front 0.5 gives −z.
			float direction = (brakes.RearBrake > brakes.FrontBrake && brakes.FrontBrake < 0.05f ? 1f : -1f) * sensors.LocalAccelerationForPlatform.z;

			var processedAcceleration = Vector3.forward * direction * accelerationSmoothness.Value;

			Quaternion targetRotationHelper = Quaternion.Euler(targetTransform.rotation.eulerAngles.x, targetTransform.rotation.eulerAngles.y, 0);    	// Create a rotation using only the pitch and yaw of the target 
			Matrix4x4 directionHelperMatrix = Matrix4x4.TRS (targetTransform.position, targetRotationHelper, Vector3.one); 	// Create TRS

			myTransform.position = directionHelperMatrix.MultiplyPoint3x4(processedAcceleration + driverHeadOffset);  		// Calculate the position of the camera based solely on this offset position applied in the previously defined space.

			Transform body = targetTransform.parent;

			myTransform.rotation = Quaternion.Euler(body.rotation.eulerAngles.x, body.rotation.eulerAngles.y, 0); // The driver's angular offset only applies to yaw and pitch

			Vector3 currentRotation = body.localRotation.eulerAngles;

			var yawLean = leanController.LeanInput;

			// A lean input of 0.5 with a maximum lean of 20 gives a roll of −10 degrees.
			currentRotation.z = -yawLean * bodyMaxLean.Value;

			myTransform.localRotation = Quaternion.Euler(currentRotation);

		}

		public override void OnExit()
		{
			myTransform.localPosition = Vector3.zero; // on exit, reset the driver's position.
		}

	}
}
