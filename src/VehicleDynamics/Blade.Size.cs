/*
 * Adds the blade's serialized size, 1.5 by 0.8 by 0.2 by default, and an offset.
 */
namespace VehicleDynamics {
	using UnityEngine;

	public partial class Blade {
		[SerializeField]  private Vector3  size = new Vector3(1.5f, 0.8f, 0.2f);
		private Vector3                    offset;
	}
}
