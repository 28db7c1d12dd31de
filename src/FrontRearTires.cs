using UnityEngine;
using VehiclePhysics;

/// <summary>
/// Gives each axle front or rear tire friction, depending on the brake circuit the axle is assigned
/// to.
/// </summary>
public class FrontRearTires : VehicleBehaviour
{
	// Custom tire friction when allocated to the front axle

	public TireFriction frontTires = new TireFriction();


	// Custom tire friction when allocated to the rear axle

	public TireFriction rearTires = new TireFriction();


	// Cache access to vehicle component
	// Apply the new tire friction values to the axles
	VPVehicleController m_vehicle = null;

	public override void OnEnableVehicle ()
	{
		m_vehicle = vehicle.GetComponent<VPVehicleController>();

		for (int i = 0; i < m_vehicle.axles.Length; i++) {
			int w0 = m_vehicle.GetWheelIndex(i, VehicleBase.WheelPos.Default);
			int w1 = m_vehicle.GetWheelIndex(i, VehicleBase.WheelPos.Right);

			// Axles on any other brake circuit keep their current friction. Both wheels of an axle
			// always get the same settings.
			if (m_vehicle.axles[i].brakeCircuit == Brakes.BrakeCircuit.Front) {
				m_vehicle.SetWheelTireFriction(w0, frontTires);
				m_vehicle.SetWheelTireFriction(w1, frontTires);
			} else
			if (m_vehicle.axles[i].brakeCircuit == Brakes.BrakeCircuit.Rear) {
				m_vehicle.SetWheelTireFriction(w0, rearTires);
				m_vehicle.SetWheelTireFriction(w1, rearTires);
			}
		}
	}
}
