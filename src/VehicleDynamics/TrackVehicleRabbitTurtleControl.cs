/*
 * Sets a hydraulic tracked vehicle's maxTrackRpm from the mode: turtleRpm for Turtle and RabbitRpm
 * for Rabbit, with no engine check. Only a change applies it. CurrentMode starts as Turtle and
 * SetVehiclePhysics sets no rpm, so a first SetMode(Turtle) leaves the controller's own value in
 * place.
 */
namespace VehicleDynamics {
	using UnityEngine;
	using VehiclePhysics.Specialized;

	public class TrackVehicleRabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehiclePhysicsReliant {
		public float turtleRpm = 7;
		public float RabbitRpm = 14;

		public RabbitTurtleControl.Mode CurrentMode { get; private set; }

		private VPHydraulicTrackedVehicleController vehicleController;

		public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase) {
			vehicleController = (VPHydraulicTrackedVehicleController)vehiclebase;
		}

		public void SetMode(RabbitTurtleControl.Mode newMode) {
			var oldMode = CurrentMode;
			CurrentMode = newMode;
			if (oldMode != CurrentMode) OnModeChanged();
		}

		private void OnModeChanged() {
			if (CurrentMode == RabbitTurtleControl.Mode.Turtle) {
				vehicleController.maxTrackRpm = turtleRpm;
			}
			else vehicleController.maxTrackRpm = RabbitRpm;
		}
	}
}
