/*
 * Switches between rabbit and turtle mode every frame from the bulldozer's IdleControlInput. A
 * value above switchModeRatio selects Rabbit and any other value selects Turtle, so with the
 * default 0.8 gives Rabbit and exactly 0.75 gives Turtle. SetMode applies a change only while the
 * engine is working. Update does nothing until SetVehicle has found an IBulldozer.
 */
namespace VehicleDynamics {
	using UnityEngine;

	public class BulldozerRabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehicleReliant {
		private IBulldozer bulldozerVehicle;
		private Vehicle vehicle;
		[SerializeField] private float switchModeRatio = 0.75f;

		public RabbitTurtleControl.Mode CurrentMode { get; private set; }

		public void SetVehicle(Vehicle vehicle) {
			bulldozerVehicle = vehicle.GetInteriorComponent<IBulldozer>();
			CurrentMode      = RabbitTurtleControl.Mode.Turtle;
			this.vehicle     = vehicle;
		}

		public void SetMode(RabbitTurtleControl.Mode newMode) {
			if (Utils.IsEngineWorking(vehicle.VehicleBase)) {
				CurrentMode = newMode;
			}
		}

		private void Update() {
			if (bulldozerVehicle != null) {
				CheckHandAcceleratorRatio();
			}
		}

		private void CheckHandAcceleratorRatio() {
			var acValue = bulldozerVehicle.IdleControlInput;

			if (acValue > switchModeRatio) {
				SetMode(RabbitTurtleControl.Mode.Rabbit);
			}
			else {
				SetMode(RabbitTurtleControl.Mode.Turtle);
			}
		}


	}
}
