/*
 * Holds the fork's configuration, the latest inputs and the accumulated pose that subclasses turn
 * into physics motion. Awake takes the physics fork from the first child and hooks the pallet
 * controller's events. Each spawn completion resets the pose, caches engine and gearbox, reapplies
 * the lights and enables updating. The input setters only store values for the subclass's update
 * to use. Obstacle contacts block lift in one direction until the next contact or spawn.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public abstract partial class ForkBase : MonoBehaviour, IFork
    {
        private const float EXP_BASE = 10.0f;

        [SerializeField, Header("Fork speeds")] protected float liftSpeed;
        [SerializeField] protected float slideShiftSpeed;
        [SerializeField] protected float forwardShiftSpeed;
        [SerializeField] protected float tiltSpeed;

        [SerializeField, Header("Fork limits")] protected float maxLiftLimit;
        [SerializeField] protected float minLiftLimit;
        [SerializeField] protected float maxSlideShiftLimit;
        [SerializeField] protected float minSlideShiftLimit;
        [SerializeField] protected float maxForwardShiftLimit;
        [SerializeField] protected float minForwardShiftLimit;
        [SerializeField] protected float maxTiltLimit;
        [SerializeField] protected float minTiltLimit;
        
        /// <summary>
        /// Returned as is by GetVisual.
        /// </summary>
        [SerializeField] private Transform visual;
        /// <summary>
        /// The smoothing rate for the readout properties, multiplied by the frame time in the
        /// subclass update.
        /// </summary>
        public float lerpFactor = 10;

        public float Lift { get; protected set; }
        public float Tilt { get; protected set; }
        public float SideShift { get; protected set; }
        public float ForwardShift { get; protected set; }
        public bool IsLifting { get; protected set; }
        public bool IsTitling { get; protected set; }
        public bool IsSideShifting { get; protected set; }
        public bool IsForwardShifting { get; protected set; }
        public bool TinesLights { get; protected set; }

        /// <summary>
        /// The current local height of the physics fork minus the height recorded in Awake.
        /// </summary>
        public float LiftInCm {
            get {
                var localPosition = _forkRigidbody.transform.localPosition;
                return localPosition.y - _initialRigidBodyPosition.y;
            }
        }

        protected Transform _physicsFork = null;
        protected Rigidbody _forkRigidbody = null;

        /// <summary>
        /// Each input is multiplied by its speed and the frame time in GatherInput.
        /// </summary>
        protected float _forkLiftInput = 0;      //!< From -1 to 1.
        protected float _forkSlideShiftInput = 0;
        protected float _forkForwardShiftInput = 0;
        protected float _forkTiltInput = 0;

        protected Transform _forkLiftModelTransform;

        protected float _acumTilt = 0;

        protected IVehicleService _vehicleService;
        /// <summary>
        /// Set by SetModelTransform; subclass updates do nothing until it is true.
        /// </summary>
        protected bool _readyToUpdate;
        protected IEngine m_Engine;
        private IGearbox m_Gear;
        protected ForkPalletController _palletController;
        protected GameObject _palletIn;
        /// <summary>
        /// Set from obstacle contact normals and cleared on spawn; SetLiftInput uses them to refuse
        /// lift toward an obstacle.
        /// </summary>
        private bool _stopMovementDown;
        private bool _stopMovementUp;
        /// <summary>
        /// The deltaYZ x and y from the last IsMoving call that saw a change.
        /// </summary>
        private float lastX;
        private float lastY;
        private Movement movement;

        protected abstract void CheckLimits(ref float factorY, ref float factorX, ref float factorZ, ref float factorTilt);

        protected Light[] tinesLights;

        /// <summary>
        /// Injection may not have run, so the service can be null here.
        /// </summary>
        protected void OnDestroy()
        {
            if(_vehicleService != null)
                _vehicleService.OnCompletedSpawn -= HandleOnCompletedSpawn;
        }

        public Transform GetVisual()
        {
            return visual;
        }

        public Transform GetFork()
        {
            return _forkRigidbody.transform;
        }

        public ForkPalletController GetPalletController()
        {
            return _palletController;
        }

        protected virtual void HandleOnCompletedSpawn()
        {
            _stopMovementDown = false;
            _stopMovementUp = false;
            _palletIn = null;
            
            var modelTransform  = _vehicleService.MainVehicle.Model3D.transform;
            var vehicleTransform = _vehicleService.MainVehicle.Dynamics.VehicleTransform;
            m_Engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            m_Gear = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            
            // Resets the rigidbody, the accumulated translation and the tilt before updating
            // resumes.
            SetModelTransform(vehicleTransform.Position, vehicleTransform.Rotation, modelTransform);
    
            // Lights are gathered again on each spawn; SetTinesPoint only changes the flag, which
            // reaches the lights here.
            tinesLights =  GetComponentsInChildren<Light>();
            SetTinesLights();
        }

        public void SetModelTransform(Vector3 pos, Quaternion rot, Transform t)
        {
            transform.position = pos;
            transform.rotation = rot;
            // The reset must come before the offset is measured, so the offset reflects the
            // initial pose. This method relies on Awake having already cached the rigidbody and
            // its initial position.
            _forkRigidbody.transform.localPosition = _initialRigidBodyPosition;
            _acumTranslation = Vector3.zero;
            _acumTilt = 0;
            _forkLiftModelTransform = t;
            _forkOffset = t.InverseTransformPoint(_forkRigidbody.transform.position);
            _readyToUpdate = true;
        }

        protected virtual void GatherInput(out float factorY, out float factorX, out float factorZ, out float factorTilt)
        {
            factorY = liftSpeed * _forkLiftInput * Time.deltaTime;
            factorX = slideShiftSpeed * _forkSlideShiftInput * Time.deltaTime;
            factorZ = forwardShiftSpeed * _forkForwardShiftInput * Time.deltaTime;
            factorTilt = tiltSpeed * _forkTiltInput * Time.deltaTime;
        }

        /// <summary>
        /// Sets the lift input, -1 means full down, 1 full up.
        /// The input affects the change in Lift per second.
        /// </summary>
        /// <param name="liftInput"></param>
        public void SetLiftInput(float liftInput)
        {
            // Only the blocked direction is refused; for example, with _stopMovementDown set, 0.5
            // still lifts and -0.5 becomes 0.
            if (liftInput > 0 && _stopMovementUp) {
                _forkLiftInput = 0;                
            }
            else if(liftInput < 0 && _stopMovementDown) {
                _forkLiftInput = 0;
            }
            else _forkLiftInput = liftInput;            
        }

        public void SetTiltInput(float tiltInput)
        {
            _forkTiltInput = tiltInput;
        }

        public void SetSideShifter(float sideShifterInput)
        {
            _forkSlideShiftInput = sideShifterInput;
        }

        public void SetForwardShifter(float forwardShifterInput)
        {
            _forkForwardShiftInput = forwardShifterInput;
        }

        public void SetTinesPoint(bool tinesPointsInput)
        {
            TinesLights = tinesPointsInput;
        }

        public event System.Action OnOutOfFrustum;

        public bool IsMoving()
        {
            // Forward shift alone counts as input but leaves movement unchanged, because no check
            // below covers it.
            if(_forkLiftInput == 0 &&
               _forkForwardShiftInput == 0 &&
               _forkSlideShiftInput == 0 &&
               _forkTiltInput == 0)
                return false;
            else {
                // Later checks override earlier ones, so tilt wins over side shift, and side shift
                // wins over lift.
                if (_forkLiftInput > 0) movement = Movement.UP;
                if (_forkLiftInput < 0) movement = Movement.DOWN;
                if (_forkSlideShiftInput > 0) movement = Movement.R;
                if (_forkSlideShiftInput < 0) movement = Movement.L;
                if (_forkTiltInput > 0) movement = Movement.PITCH_DOWN;
                if (_forkTiltInput < 0) movement = Movement.PITCH_UP;

                // A call returns true only when deltaYZ changed since the last call that saw a
                // change, so a second call in the same step returns false.
                if (lastX != deltaYZ.x || lastY != deltaYZ.y) {
                    lastX = deltaYZ.x;
                    lastY = deltaYZ.y;
                    return true;
                }
                else {
                    return false;
                }
            }
        }

        public Movement GetMovement()
        {
            return movement;
        }

        private void Awake()
        {
            _readyToUpdate = false;
            // This expects the first child to carry both the Rigidbody and the
            // ForkPalletController.
            _physicsFork = transform.GetChild(0);
            _forkRigidbody = _physicsFork.GetComponent<Rigidbody>();
            _initialRigidBodyPosition = _forkRigidbody.transform.localPosition;
            _palletController = _physicsFork.GetComponent<ForkPalletController>();
            _palletController.OnPalletIn += HandleOnPalletIn;
            _palletController.OnPalletOut += HandleOnPalletOut;
            _palletController.OnStopMovement += HandleOnStopMovement;
        }

        private void HandleOnStopMovement(GameObject obstacle, Vector3 normal)
        {
            // Every contact overwrites both flags. A normal with positive y blocks downward lift,
            // and one with zero y clears both.
            _stopMovementDown = normal.y > 0;
            _stopMovementUp = normal.y < 0;
        }

        private void HandleOnPalletOut()
        {
            _palletIn = null;
        }

        private void HandleOnPalletIn(GameObject pallet)
        {
            _palletIn = pallet;
        }

        private void SetTinesLights()
        {
            foreach (Light light in tinesLights) {
                light.enabled = TinesLights;
            }
        }
    }

}
