/*
 * In Start, connects the pivot descriptor's joint to the parent VPPIntegration's cameraTarget, or
 * to the cached rigidbody of its vehicle when no target is set. Awake caches the descriptor so it
 * is available by Start.
 */
using UnityEngine;

public class CameraPivotHandler : MonoBehaviour {

	private CameraPivotDescritor cameraPivotDescritor;

	void Awake(){
        cameraPivotDescritor = GetComponent<CameraPivotDescritor> ();
	}

	// Use this for initialization
	void Start () {
		ResolveRigibdobyAtJoint ();
	}

	public void ResolveRigibdobyAtJoint(){
		VPPIntegration vehicle = GetComponentInParent<VPPIntegration>();

		if (vehicle.cameraTarget != null) {
			cameraPivotDescritor.joint.connectedBody = vehicle.cameraTarget;
		} else {
			// The fallback requires vehicle.vehicle to be a VehicleBase, because cachedRigidbody
			// is read from that cast.
			var vehicleBase = vehicle.vehicle as VehiclePhysics.VehicleBase;
			var vehicleRigidbody = vehicleBase.cachedRigidbody;
			cameraPivotDescritor.joint.connectedBody = vehicleRigidbody;
		}
	}
}
