using UnityEngine;

namespace VehiclePhysics
{
	public partial class VPDboxOutput
	{
		/// <summary>
		/// The body's angular velocity of the step before, from which its angular acceleration is
		/// taken.
		/// </summary>
		Vector3 m_lastAngularVelocity;
	}
}
