/*
 * Steers a forklift with two steered wheels by holding both wheel constraints at the same angle
 * through their lock controllers. WheelAngle is set from outside in degrees and converted to
 * radians on each update, while NormalizedSteer is only recorded for the debug text. Init must run
 * first to fetch the lock controllers.
 */
using System.Text;
using AGXUnity;
using VehicleDynamics.Input;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class LFSteerMultipleWheelAgx : BaseVehicleComponent, ILFSteer
    {
        public float MaxTurnDegrees = 90F;
        public float turnFactor = 1f;

        public Constraint constraintDirectionLeft;
        public Constraint constraintDirectionRight;

        LockController leftWheelLockController, rightWheelLockController;

        float _appliedSteer;

        StringBuilder _sb = new StringBuilder();

        public float NormalizedSteer { get; set; }
        public float Effectiveness { get; set; }
        public float WheelAngle { get; set; } // in DEGREES
        public LateralForkliftWheelMode WheelMode { get; set; }
        public float DeltaAngle { get; set; }

        /// <summary>
        /// The lock controllers are taken from each constraint's components, and Effectiveness
        /// starts at 1 so OnUpdate applies angles.
        /// </summary>
        public override void Init()
        {
            rightWheelLockController = constraintDirectionRight.GetComponent<LockController>();
            rightWheelLockController.GetInitialized<LockController>();
            leftWheelLockController = constraintDirectionLeft.GetComponent<LockController>();
            leftWheelLockController.GetInitialized<LockController>();
            Effectiveness = 1.0F;
        }

        public override void OnUpdate()
        {
            // Any effectiveness other than exactly 1 skips the update, leaving both wheels held at
            // their last position.
            if(Effectiveness != 1.0F)
                return;

            _appliedSteer = NormalizedSteer;
            
            // 30 degrees becomes about 0.524 rad, sent to both wheels.
            float angleRad = (float)agx.agxSWIG.degreesToRadians(WheelAngle);

            rightWheelLockController.Position =  angleRad;
            leftWheelLockController.Position = angleRad;
        }

        /// <summary>
        /// Lists the steer inputs and both wheel lock positions.
        /// </summary>
        public override string ToString() {

            _sb.Clear();
            _sb.Append("-- Steer Info ---\n");
            _sb.Append(string.Format("Normalized Steer: {0:F3}\n", NormalizedSteer));
            _sb.Append(string.Format("Effectiveness Steer: {0:F3}\n", Effectiveness));
            _sb.Append(string.Format("Applied Steer: {0:F3}\n", _appliedSteer));
            _sb.Append($"Wheel  -> Mode [{WheelMode.ToString()}]\n");
            _sb.Append(string.Format("Wheel  -> Angle [{0:F3}]\n", WheelAngle));
            _sb.Append(string.Format("Left Wheel  -> Position [{0:F3}]\n", leftWheelLockController.Position));
            _sb.Append(string.Format("Right Wheel  -> Position [{0:F3}]\n", rightWheelLockController.Position));
        

            return _sb.ToString();
        }
    }
}
