/*
 * Applies rabbit and turtle mode to a VPVehicleController: Turtle turns its speed limiter on at
 * turtleSpeedInKmH and Rabbit turns the limiter off. SetVehiclePhysics divides that speed by 3.6
 * into metres per second, so 25 becomes about 6.94.
 */
namespace VehicleDynamics {

	using VehiclePhysics;
	using UnityEngine;

	public class RabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehiclePhysicsReliant {
		public float     turtleSpeedInKmH = 25f;
		public enum Mode {
			Turtle,
			Rabbit
		}

		public Mode      CurrentMode { get; private set; }

		private VPVehicleController vehicleController;

		public void SetVehiclePhysics(VehicleBase vehiclebase) {
			vehicleController = (VPVehicleController) vehiclebase;
			// CurrentMode defaults to Turtle, so this call is a change and switches the limiter
			// off if the engine runs; the next line forces Rabbit even when it does not.
			SetMode(Mode.Rabbit);
			CurrentMode = Mode.Rabbit;
			//PassToSystemUnit
			turtleSpeedInKmH /= 3.6f;
		}

		public void SetMode(Mode newMode) {
			if (Utils.IsEngineWorking(vehicleController)) {
				var oldMode = CurrentMode;
				CurrentMode = newMode;
				// Only an actual change reaches OnModeChanged.
				if (oldMode != CurrentMode) OnModeChanged();
			}
		}

		private void OnModeChanged() {
			if (CurrentMode == Mode.Turtle) {
				vehicleController.speedControl.speedLimiter = true;
				vehicleController.speedControl.speedLimit = turtleSpeedInKmH;
			}
			else vehicleController.speedControl.speedLimiter = false;
		}


	}
}
