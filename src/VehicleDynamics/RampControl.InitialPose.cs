/*
 * Adds to RampControl fields holding a first local position and rotation.
 */
namespace VehicleDynamics {
	using UnityEngine;

	public partial class RampControl {
		private Vector3 firstLocalPos;
		private Quaternion firstLocalRot;
	}
}
