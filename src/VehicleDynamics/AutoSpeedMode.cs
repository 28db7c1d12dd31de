/*
 * Keeps a cruise and retarder speed preset for a diesel-electric physics controller and decides
 * when the controller's own automatic speed runs. SetSwitch records the selector position and
 * moves the active mode to it. SetAccel and ResDecel either step the stored target by 1 or promote
 * a preselected mode to its engaged form. ModifySpeed writes the clamped target into the
 * controller field chosen by the switch position. Update drops the engaged mode on brake input and
 * turns everything off while a parking or load dump brake holds. SetVehiclePhysics and SetVehicle
 * must both run first, since these paths read the controller or the brakes.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Vars = VehiclePhysics.VPDataIndex.Variable;

namespace VehicleDynamics {
    public class AutoSpeedMode : IAutoSpeedMode, IVehiclePhysicsReliant, IVehicleReliant {

        private VPDieselElectricController VPvehicle;
        private IRigidFrameHaulerBrakes brakes;

        /// <summary>
        /// Mode in effect, which can differ from AutoSpeedModeSwitch: with the switch at
        /// CruisePreselected, SetAccel can promote this to Cruise while the switch stays put.
        /// </summary>
        public PreselectionAutoSpeedMode ActiveAutoSpeedMode { get; private set; } = PreselectionAutoSpeedMode.Off;
        public bool IsSpeedSetActive { get; private set; }
        public float TargetSpeed { get; private set; }
        public bool DumpIsFloating { get; set; }

        /// <summary>
        /// Last position given to SetSwitch; ModifySpeed picks the controller field from it, and
        /// brake input in CheckAutoSpeedDisabling falls back to it.
        /// </summary>
        private PreselectionAutoSpeedMode AutoSpeedModeSwitch { get; set; } = PreselectionAutoSpeedMode.Off;

        public void SetSwitch(PreselectionAutoSpeedMode switchMode) {
            // A repeated switch position is ignored, so SetMode runs only when the selector
            // actually changes.
            if (switchMode == AutoSpeedModeSwitch) return;
            SetMode(switchMode);
            AutoSpeedModeSwitch = switchMode;
        }

        public void SetMode(PreselectionAutoSpeedMode newMode) {
            if (newMode == ActiveAutoSpeedMode) return;
            // Set for every new mode and cleared only by Off, so the preselected modes count as
            // active even though the controller's automatic speed stays off.
            IsSpeedSetActive = true;

            switch (newMode) {
                case PreselectionAutoSpeedMode.Off:
                    ActiveAutoSpeedMode = newMode;
                    IsSpeedSetActive = false;
                    VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                    break;
                // Preselected modes keep the controller's automatic speed off; only Cruise and
                // Retarder hand speed control to it.
                case PreselectionAutoSpeedMode.CruisePreselected:
                    ActiveAutoSpeedMode = PreselectionAutoSpeedMode.CruisePreselected;
                    VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                    break;
                case PreselectionAutoSpeedMode.RetarderPreSelected:
                    ActiveAutoSpeedMode = PreselectionAutoSpeedMode.RetarderPreSelected;
                    VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                    break;
                case PreselectionAutoSpeedMode.Cruise:
                    ActiveAutoSpeedMode = newMode;
                    VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Cruise;
                    break;
                case PreselectionAutoSpeedMode.Retarder:
                    ActiveAutoSpeedMode = newMode;
                    VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Retarder;
                    break;
            }
        }

        public void SetAccel() {
            switch (ActiveAutoSpeedMode) {
                case PreselectionAutoSpeedMode.Off:
                    break;
                case PreselectionAutoSpeedMode.CruisePreselected:
                    // Above 0.2 the press engages the mode with the stored target unchanged; at or
                    // below it the press only raises the preset by 1.
                    if (VPvehicle.speed > 0.2f) {
                        SetMode(PreselectionAutoSpeedMode.Cruise);
                        ModifySpeed(TargetSpeed);
                    } else TargetSpeed += 1;
                    break;
                case PreselectionAutoSpeedMode.RetarderPreSelected:
                    if (VPvehicle.speed > 0.2f) {
                        SetMode(PreselectionAutoSpeedMode.Retarder);
                        ModifySpeed(TargetSpeed);
                    } else TargetSpeed += 1;
                    break;
                case PreselectionAutoSpeedMode.Cruise:
                    // An engaged mode steps the target up by 1 and pushes it at once, e.g. 25
                    // becomes 26 on the controller.
                    float value = TargetSpeed + 1;
                    TargetSpeed = value;
                    ModifySpeed(value);
                    break;
                case PreselectionAutoSpeedMode.Retarder:
                    value = TargetSpeed + 1;
                    TargetSpeed = value;
                    ModifySpeed(value);
                    break;
            }
            TargetSpeed = Mathf.Clamp(TargetSpeed, 0, float.PositiveInfinity);
        }

        public void ResDecel() {
            switch (ActiveAutoSpeedMode) {
                case PreselectionAutoSpeedMode.Off:
                    break;
                case PreselectionAutoSpeedMode.CruisePreselected:
                    if (VPvehicle.speed > 0.2f) {
                        SetMode(PreselectionAutoSpeedMode.Cruise);
                        ModifySpeed(TargetSpeed);
                    } else
                        TargetSpeed -= 1;
                    break;
                case PreselectionAutoSpeedMode.RetarderPreSelected:
                    if (VPvehicle.speed > 0.2f) {
                        SetMode(PreselectionAutoSpeedMode.Retarder);
                        ModifySpeed(TargetSpeed);
                    } else
                        TargetSpeed -= 1;
                    break;
                case PreselectionAutoSpeedMode.Cruise:
                    // ModifySpeed stores the clamped value, so from a target of 0 both TargetSpeed
                    // and the controller get 0 rather than -1.
                    ModifySpeed(TargetSpeed - 1);
                    break;
                case PreselectionAutoSpeedMode.Retarder:
                    ModifySpeed(TargetSpeed - 1);
                    break;
            }
            // The preselected branches decrement without clamping, so this line keeps the target
            // at zero or above: a preset of 0 pressed at standstill becomes -1 and is set back to
            // 0.
            TargetSpeed = Mathf.Clamp(TargetSpeed, 0, float.PositiveInfinity);
        }

        /// <summary>
        /// The controller field follows AutoSpeedModeSwitch, not ActiveAutoSpeedMode. With the
        /// switch at Off only TargetSpeed changes, and a preselected switch still writes the
        /// matching cruise or retarder speed.
        /// </summary>
        private void ModifySpeed(float value) {
            TargetSpeed = Mathf.Clamp(value, 0, float.PositiveInfinity);
            switch (AutoSpeedModeSwitch) {
                case PreselectionAutoSpeedMode.Cruise:
                    VPvehicle.cruiseControlSpeedKph = Mathf.Clamp(value, 0, float.PositiveInfinity);
                    break;
                case PreselectionAutoSpeedMode.Retarder:
                    VPvehicle.autoRetarderSpeedKph = Mathf.Clamp(value, 0, float.PositiveInfinity);
                    break;
                case PreselectionAutoSpeedMode.CruisePreselected:
                    VPvehicle.cruiseControlSpeedKph = Mathf.Clamp(value, 0, float.PositiveInfinity); ;
                    break;
                case PreselectionAutoSpeedMode.RetarderPreSelected:
                    VPvehicle.autoRetarderSpeedKph = Mathf.Clamp(value, 0, float.PositiveInfinity);
                    break;
            }
        }

        private void CheckAutoSpeedDisabling() {
            // A raw neutral input of -1 resets the target to 10 and pushes it through ModifySpeed,
            // whatever the mode.
            if (VPvehicle.data.Get(Channel.Input, (int)Vars.Raw_Neutral) == -1) {
                ResetSettledSpeeds();
            }

            switch (ActiveAutoSpeedMode) {
                case PreselectionAutoSpeedMode.Cruise:
                    // Service brake or retarder pedal at 0.1 or more drops the engaged mode back
                    // to the switch position, e.g. Cruise back to CruisePreselected, which turns
                    // the controller's cruise off.
                    if (brakes.ServiceBrake >= 0.1f || brakes.RetarderPedal >= 0.1f) {
                        SetMode(AutoSpeedModeSwitch);
                    }
                    break;
                case PreselectionAutoSpeedMode.Retarder:
                    // Only the brake pedal channel releases the retarder; the raw value is divided
                    // by 10000, so a raw value of 1000 or more triggers it.
                    if (VPvehicle.data.Get(Channel.Input, (int)Vars.BrakePedal) / 10000f >= 0.1f) {
                        SetMode(AutoSpeedModeSwitch);
                    }
                    break;
            }
        }

        private void CheckInnerAutoSpeedDisable() {
            // A parking or load dump brake turns the mode fully Off, unless the brakes are blocked
            // or the kickdown value is nonzero.
            if ((brakes.ParkingBrake || brakes.LoadDumpBrake) && !brakes.BlockedBrakes && VPvehicle.data.Get(Channel.Vehicle, (int)Vars.Kickdown) == 0) {
                SetMode(PreselectionAutoSpeedMode.Off);
            }
        }

        private void ResetSettledSpeeds() {
            TargetSpeed = 10;
            ModifySpeed(TargetSpeed);
        }

        public void Update() {
            // The brake fallback runs first, and the Off check after it overrides that fallback in
            // the same call.
            CheckAutoSpeedDisabling();
            CheckInnerAutoSpeedDisable();
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase) {
            // The explicit cast throws InvalidCastException for any other controller type.
            VPvehicle = (VPDieselElectricController)vehiclebase;
        }

        public void SetVehicle(Vehicle vehicle) {
            brakes = vehicle.GetInteriorComponent<IRigidFrameHaulerBrakes>();
        }
    }
}
