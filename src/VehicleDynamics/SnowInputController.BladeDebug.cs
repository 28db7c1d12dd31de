/*
 * Adds a position vector to the nested BladeDebug class of SnowInputController.
 */
using UnityEngine;

namespace VehicleDynamics {

	public partial class SnowInputController {
		public partial class BladeDebug {
			public Vector3 position;
		}
	}
}
