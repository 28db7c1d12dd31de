/*
 * Flags when either wheel of the main vehicle's axle index 0 lies farther than a fixed half-width
 * from a lane reference line, and tracks how long each has been out. Init subscribes to vehicle
 * readiness, and the ready callback resolves the controller and wraps the two wheel transforms.
 * Each frame, Update clears its outputs, returns until the controller reports initialized, builds
 * a world-to-lane matrix and lets each Wheel measure its lateral offset. Because outputs are
 * cleared first, any early return leaves them false and zero for that frame.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

namespace Perception.Sensor
{
    public class LaneDepartureWarningSensor : SensorBase
    {
        
        /// <summary>
        /// Indica si las mediciones son fiables, si no lo son no se pueden usar los valores almacenados
        /// Se usa, principalmente, cuando hay mucho ángulo de inclinación del vehículo y estas se "emborrachan"
        /// </summary>
        public bool isReliable;
        private bool isReady;
        

        public bool leftOut;
        public bool rightOut;
        public bool wheelOut;

        public float leftOutTime;
        public float rightOutTime;


        private IVehicleService vehicleService;


        private VPVehicleController vehicleController;
        private Wheel leftWheel;
        private Wheel rightWheel;


        public void Init(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Wheels are only resolved in the callback, so Update must not touch leftWheel or
            // rightWheel before it runs.
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }


        private void OnVehicleReady()
        {
            vehicleController = vehicleService.MainVehicle.GetComponentInVehicle<VPVehicleController>();

            // Axle 0 with WheelPos.Default is taken as the left wheel, paired with WheelPos.Right
            // on the same axle.
            int leftWheelIndex = vehicleController.GetWheelIndex(0, VehicleBase.WheelPos.Default);
            var leftWheelTransform = vehicleController.wheelState[leftWheelIndex].wheelCol.transform;

            int rightWheelIndex = vehicleController.GetWheelIndex(0, VehicleBase.WheelPos.Right);
            var rightWheelTransform = vehicleController.wheelState[rightWheelIndex].wheelCol.transform;

            leftWheel = new Wheel(leftWheelTransform);
            rightWheel = new Wheel(rightWheelTransform);
        }


        public override void Update()
        {
            if (!enabled) return;

            Reset();

            // The controller is only assigned in OnVehicleReady, so this check also keeps the null
            // wheel wrappers from being used.
            isReady = CalculateIsReady();
            if (!isReady) return;

            isReliable = CalculateIsReliable();
            if (!isReliable) return;

            // Example: with a level vehicle the lane rotation is identity, so a wheel at world x
            // 3.5 maps to lane x 2.5, which exceeds 2.0 and counts as out.
            float halfWidth = 2.0f;
            var laneForward = Vector3.forward;
            var lanePosition = Vector3.one;
            var laneUp = vehicleController.transform.up;

            var toLaneCoordinates = CalculateMatrixToMakePositionLocalToLane(laneForward, laneUp, lanePosition);

            leftWheel.Update(toLaneCoordinates, halfWidth);
            rightWheel.Update(toLaneCoordinates, halfWidth);

            leftOut = leftWheel.isWheelOut;
            rightOut = rightWheel.isWheelOut;
            wheelOut = leftOut || rightOut;

            leftOutTime = leftWheel.timeWheelOut;
            rightOutTime = rightWheel.timeWheelOut;
        }
        
        
        private Matrix4x4 CalculateMatrixToMakePositionLocalToLane(
            Vector3 laneForward,
            Vector3 laneUp,
            Vector3 lanePosition)
        {
            var laneRotation = Quaternion.LookRotation(laneForward, laneUp);

            // Inverting the lane pose maps world points into lane space, where x is the signed
            // sideways offset from the line.
            return Matrix4x4.TRS(lanePosition, laneRotation, Vector3.one).inverse;
        }


        private bool CalculateIsReliable()
        {
            return true;
        }


        private bool CalculateIsReady()
        {
            return vehicleController != null && vehicleController.initialized;
        }


        private void Reset()
        {
            leftOut = false;
            rightOut = false;
            wheelOut = false;
            
            leftOutTime = 0;
            rightOutTime = 0;
        }


        public override void FinalizeInScene()
        {
        }


        private class Wheel
        {
            private readonly Transform wheel;

            public bool isWheelOut;
            public float timeWheelOut;
            private float distance;
            private Vector3 wheelPositionInLaneCoordinates;


            public Wheel(Transform wheel)
            {
                this.wheel = wheel;
            }
            
            
            public void Update(Matrix4x4 toLaneCoordinates, float halfWidth)
            {
                wheelPositionInLaneCoordinates = toLaneCoordinates.MultiplyPoint3x4(wheel.position);
                distance = Mathf.Abs(wheelPositionInLaneCoordinates.x);

                isWheelOut = distance > halfWidth;

                // Time grows by deltaTime per frame while out and drops to 0 once back in. Three
                // frames at 0.02 s give 0.06.
                timeWheelOut = isWheelOut ? timeWheelOut + Time.deltaTime : 0;
            }
        }
    }
}
