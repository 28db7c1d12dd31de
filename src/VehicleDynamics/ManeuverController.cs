/*
 * Pushes a vehicle forward or backward with a force that falls off linearly with speed, unless the
 * kickstand is mounted. SetVehicle must run before the first physics step, since FixedUpdate reads
 * both the vehicle body and the kickstand it binds.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class ManeuverController : MonoBehaviour , IVehicleReliant, IManeuver
    {
        /// <summary>
        /// Slope of the force-versus-speed line; with the default negative value the force shrinks
        /// as speed rises.
        /// </summary>
        [SerializeField] private float slope = -5f;
        [SerializeField] private float maxForce = 10f;
        [SerializeField] private float maxSpeed = 1.388889f;
        [Range(-1, 1)] public float input;

        private VehiclePhysics.VehicleBase vehicle;
        private IKickstand kickstand;

        public float Input => input;
        public float RawForce { get; private set; }
        public Vector3 ResultForce { get; private set; }

        public void FixedUpdate()
        {
            if (kickstand.IsMounted)
            {
                RawForce = 0f;
                ResultForce = Vector3.zero;
            }
            else
            {
                // Speed is taken as a magnitude, so the force limit applies the same way when
                // rolling backward.
                float speed = Mathf.Abs(vehicle.speed);
                RawForce = GetForce(speed);
                // Input in [-1, 1] sets direction and share of the force, applied along the body's
                // local forward axis.
                ResultForce = RawForce * input * Vector3.forward;
                vehicle.cachedRigidbody.AddRelativeForce(ResultForce, ForceMode.Force);
            }
        }

        /// <summary>
        /// Evaluates force = slope * (speed - maxSpeed), clamped to [0, maxForce]; with the
        /// defaults, speed 0 gives 6.94, and any speed at or above maxSpeed gives 0.
        /// </summary>
        public float GetForce(float speed)
        {
            float m = slope;
            float b = -slope * maxSpeed;
            float calcValue = m * speed + b;

            calcValue = Mathf.Clamp(calcValue, 0, maxForce);

            return calcValue;
        }

        public void SetInput(float input)
        {
            this.input = input;
        }

        public void SetVehicle(Vehicle v)
        {
            vehicle = v.VehicleBase;
            kickstand = v.GetInteriorComponent<IKickstand>();
        }
    }
}
