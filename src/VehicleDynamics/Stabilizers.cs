/*
 * Wraps a stabilizers component so left and right inputs reach it only while the engine is
 * working, and reports stabilizer positions and whether either side is still moving. The factory
 * returns null when the vehicle base has no stabilizers component on its own object.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Stabilizers : IStabilizers
    {
        public float LefttInput { get; private set; }
        public float RightInput { get; private set; }

        private StabilizersControl stabilizersControl;
        private IEngine engine;

        public static Stabilizers CreateIfVehicleHasStabilizers(Vehicle vehicle)
        {
            StabilizersControl stabilizersControl = vehicle.VehicleBase.GetComponent<StabilizersControl>();
            if (stabilizersControl != null)
            {
                IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                return new Stabilizers(stabilizersControl, engine);
            }
            return null;
        }

        private Stabilizers(StabilizersControl stabilizersControl, IEngine engine)
        {
            this.stabilizersControl = stabilizersControl;
            this.engine = engine;
        }

        public void SetLeftInput(float input)
        {
            LefttInput = engine.IsWorking() ? input : 0f;
            stabilizersControl.leftInput = LefttInput;
        }

        public void SetRightInput(float input)
        {
            RightInput = engine.IsWorking() ? input : 0f;
            stabilizersControl.rightInput = RightInput;
        }

        public float LeftPositionRatio => stabilizersControl.leftPosition;
        public float RightPositionRatio => stabilizersControl.rightPosition;

        public Vector3 LeftPosition => stabilizersControl.leftStabilizer.joint.transform.position;
        public Vector3 RightPosition => stabilizersControl.rightStabilizer.joint.transform.position;

        /// <summary>
        /// Position ratios are treated as 0..1: a side is moving while a positive input has not
        /// reached 1 or a negative input has not reached 0; e.g. left input 0.3 at ratio 1 is not
        /// moving.
        /// </summary>
        public bool IsMoving()
        {
            bool isLeftMoving = LefttInput > 0 && LeftPositionRatio < 1f || LefttInput < 0f && LeftPositionRatio > 0f;
            bool isRightMoving = RightInput > 0 && RightPositionRatio < 1f || RightInput < 0f && RightPositionRatio > 0f;
            return isLeftMoving || isRightMoving;
        }
    }
}
