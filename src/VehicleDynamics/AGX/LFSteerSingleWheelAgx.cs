/*
 * Steers a forklift with one steered wheel by setting the lock controller of its steering
 * constraint to WheelAngle, converted from degrees to radians on each update. Init must run first
 * to fetch the controller, and NormalizedSteer is only recorded for the debug text.
 */
using System.Text;
using AGXUnity;
using VehicleDynamics.Input;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class LFSteerSingleWheelAgx : BaseVehicleComponent, ILFSteer
    {
        public float MaxTurnDegrees = 90F;
        public float turnFactor = 1f;

        public Constraint constraintDirection;
        private Constraint consAngleLeftWheel;

        LockController wheelLockController;

        float _appliedSteer;

        StringBuilder _sb = new StringBuilder();

        public float NormalizedSteer { get; set; }
        public float Effectiveness { get; set; }
        public float WheelAngle { get; set; } // in DEGREES
        public LateralForkliftWheelMode WheelMode { get; set; }
        public float DeltaAngle { get; set; }

        /// <summary>
        /// The lock controller comes from the steering constraint's components, and Effectiveness
        /// starts at 1 so OnUpdate applies angles.
        /// </summary>
        public override void Init()
        {
            wheelLockController = constraintDirection.GetComponent<LockController>();
            wheelLockController.GetInitialized<LockController>();
            Effectiveness = 1.0F;
        }

        public override void OnUpdate()
        {
            // Any effectiveness other than exactly 1 skips the update, so the wheel stays at its
            // last lock position.
            if(Effectiveness != 1.0F)
                return;

            // A WheelAngle of 45 degrees becomes a lock position of about 0.785 rad.
            _appliedSteer = NormalizedSteer;

            // Wheel controls
            wheelLockController.Position = (float)agx.agxSWIG.degreesToRadians(WheelAngle);
        }

        public override string ToString() {

            _sb.Clear();
            _sb.Append("-- Steer Info ---\n");
            _sb.Append(string.Format("Normalized Steer: {0:F3}\n", NormalizedSteer));
            _sb.Append(string.Format("Effectiveness Steer: {0:F3}\n", Effectiveness));
            _sb.Append(string.Format("Applied Steer: {0:F3}\n", _appliedSteer));
            _sb.Append($"Wheel  -> Mode [{WheelMode.ToString()}]\n");
            _sb.Append(string.Format("Wheel  -> Angle [{0:F3}]\n", WheelAngle));
            _sb.Append(string.Format("Wheel  -> Position [{0:F3}]\n", wheelLockController.Position));
        

            return _sb.ToString();
        }
    }
}
