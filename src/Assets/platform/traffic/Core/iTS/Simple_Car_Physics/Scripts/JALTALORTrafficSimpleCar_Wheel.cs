/*
 * Drives the visible wheel mesh of a traffic car from its WheelCollider. Initialize must run
 * first, fetching the parent Rigidbody, the collider and the car script; until then OnEnable and
 * Update do nothing. Each frame Update snaps the visual wheel's height to the collider's and turns
 * it by an accumulated spin angle plus the collider's steer angle, taking the spin from the
 * collider's rpm or, when selected, from the Rigidbody's forward speed.
 */
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts
{
    public class JALTALORTrafficSimpleCar_Wheel : MonoBehaviour
    {
        private Rigidbody _vehicleRigidbody;
        [SerializeField] private Transform _visualWheelTransform;
        [SerializeField][Tooltip("Usamos la velocidad del vehículo en vez del WheelCollider para calcular el giro de la rueda")] private bool _usesRigidBodySpeedForWheelsRotation;
        private WheelCollider _wheelCollider;
        private JALTALORTrafficSimpleCar _simpleCarScript;
        private float _suspensionTravel;
        private float RotationMultiplier = 3.0f;
        private float RotationValue;

        private float _antiRollBarForce;

        public float AntiRollBarForce
        {
            get { return _antiRollBarForce; }
            set { _antiRollBarForce = value; }
        }

        private float _compression;

        public float Compression
        {
            get { return _compression; }
        }

        public Transform VisualWheelTransform
        {
            get { return _visualWheelTransform; }
            set { _visualWheelTransform = value; }
        }

        private bool _initialized;
        private float wheelCircumference;
        private float m_speed;
        private Vector3 _visualTransformInitialPosition;

        public void OnEnable()
        {
            // Re-enabling restores the visual wheel to the local position stored by Initialize,
            // undoing the height changes made by Update.
            if (!_initialized || ObjectUtil.IsNull(_visualWheelTransform)) return;
            _visualWheelTransform.localPosition = this._visualTransformInitialPosition;
            wheelCircumference = 2* Mathf.PI * _wheelCollider.radius;
        }

        private Vector3 _newPosition = Vector3.zero;

        public void Update()
        {
            if (!_initialized || ObjectUtil.IsNull(_visualWheelTransform)) return;
            
            _newPosition.x = _visualWheelTransform.position.x;
            _newPosition.y = _wheelCollider.transform.position.y;
            _newPosition.z = _visualWheelTransform.position.z;
            _visualWheelTransform.position = _newPosition;
            // Spin about the x axis and steering about the y axis are applied on top of this wheel
            // object's own rotation.
            _visualWheelTransform.rotation = transform.rotation * Quaternion.Euler(RotationValue, _wheelCollider.steerAngle, 0);
            
            // Example: 100 rpm at a deltaTime of 0.02 adds 100 * 3 * 0.02 = 6 degrees of spin.
            if (!_usesRigidBodySpeedForWheelsRotation)
                RotationValue += _wheelCollider.rpm * RotationMultiplier * Time.deltaTime;
            else
            {
                var velocity = _vehicleRigidbody.velocity;
                var forward = _vehicleRigidbody.transform.forward;
                // The dot product with forward makes the speed negative when reversing, so the
                // wheel spins backwards. Example: 10 m/s with a 0.35 radius gives a circumference
                // of about 2.2 m, about 4.5 revolutions per second, and about 33 degrees at a
                // deltaTime of 0.02.
                m_speed = Vector3.Dot(velocity, forward);
                var rps = m_speed/wheelCircumference;
                RotationValue += rps * Time.deltaTime * 360;
            }
            
        }

        public void Initialize()
        {
            _vehicleRigidbody = transform.GetComponentInParent<Rigidbody>();
            _wheelCollider = GetComponent<WheelCollider>();
            _wheelCollider.enabled = true;
            _simpleCarScript = transform.GetComponentInParent<JALTALORTrafficSimpleCar>();
            _suspensionTravel = _wheelCollider.suspensionDistance;
            wheelCircumference = 2* Mathf.PI * _wheelCollider.radius;
            if (ObjectUtil.IsNotNull(_visualWheelTransform)) _visualTransformInitialPosition = _visualWheelTransform.localPosition;
            if (_simpleCarScript != null)
            {
                if (_simpleCarScript.superSimplePhysics)
                {
                    // With superSimplePhysics the component disables itself, so Update never runs
                    // and the visual wheel is left where it is.
                    enabled = false;
                }
            }
            _initialized = true;
        }
    }
}
