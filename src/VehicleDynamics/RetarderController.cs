/*
 * Feeds the retarder level into the vehicle's FastRetarder input channel each frame, but only
 * while coasting in gear. If the gearbox did not require throttle for automatic upshifts when
 * SetVehicle ran, this controller ties that requirement to the retarder level.
 */
namespace VehicleDynamics {

	using VehiclePhysics;
	using UnityEngine;

	public class RetarderController : MonoBehaviour, IRetarderController, IVehicleReliant {
		public int RealRetarderLevel { get; set; }
		
		private VehicleBase     vehicle;
		private IVehicleInput   input;
		private IGearbox        gearboxController;
		private IVehicleBrakes  vehicleBrakes;

		private float throttle;
		private float clutch;
		private int   gear;
		private int   currentRetarderLevel;

		private bool _checkRetarderWithGearbox;

		public void SetVehicle(Vehicle v) {
			input             = v.GetInteriorComponent<IVehicleInput>();
			gearboxController = v.GetInteriorComponent<IGearbox>();
			vehicleBrakes     = v.GetInteriorComponent<IVehicleBrakes>();
			vehicle           = v.VehicleBase;

			if (!gearboxController.AutomaticGearUpRequiresThrottle) _checkRetarderWithGearbox = true;
		}

		public void Update() {
			throttle = input.Throttle();
			clutch = input.ClutchPedal();
			gear = gearboxController.Gear();

			RealRetarderLevel = vehicleBrakes.RetarderLevel();
			vehicle.data.Set(Channel.Input, InputData.FastRetarder, RetarderValue(RealRetarderLevel, throttle, clutch, gear));

			// currentRetarderLevel starts at 0, so the gearbox flag is first changed when the
			// level leaves 0. Levels 4 and 5 require throttle for upshifts; other levels do not.
			if (_checkRetarderWithGearbox && currentRetarderLevel != RealRetarderLevel) {
				currentRetarderLevel = RealRetarderLevel;
				CheckAutomaticGearUpRequiresThrottle();
			}
		}

		private int RetarderValue(int retarderLevel, float throttle, float clutch, int gear) {
			// Example: level 3 with throttle 0.05, gear 2 and clutch 0 passes 3; the same case
			// with throttle 0.3 passes 0.
			if (throttle <= 0.1f && gear != 0 && clutch <= 0.5f) return retarderLevel;
			return 0;
		}

		private void CheckAutomaticGearUpRequiresThrottle() {
			if (RealRetarderLevel == 4 || RealRetarderLevel == 5) gearboxController.AutomaticGearUpRequiresThrottle = true;
			else gearboxController.AutomaticGearUpRequiresThrottle = false;
		}
	}
}
