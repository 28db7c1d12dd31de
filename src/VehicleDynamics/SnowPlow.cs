using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The snow plough: a hydraulic lift carrying a left and a right blade, and the salt spreader.
    /// Each frame it moves the lift (raising the plough), hands the blades the snow above their
    /// edge and the vehicle's speed, and runs the spreader.
    /// </summary>
    public class SnowPlow : MonoBehaviour, ISnowPlow, IVehicleReliant
    {
        [SerializeField] private SnowPlowType type;
        [SerializeField] private Blade leftBlade;
        [SerializeField] private Blade rightBlade;
        [SerializeField] private SaltSpreader saltSpreader = new SaltSpreader();
        [SerializeField] private float maxLiftSpeed = 0.2f;
        [SerializeField] private Vector2 liftLimits = new Vector2(0f, 0.5f);

        private Vehicle vehicle;
        private Vector3 loweredPosition;
        private float liftInput;
        private float snowHeight;
        private bool hydraulicFailure;

        public SnowPlowType Type => type;
        public float Lift { get; private set; }
        public float LiftSpeed { get; private set; }
        public float LiftPercentage { get; private set; }
        public float Range { get; private set; }
        public float LiftFromMinimum { get; private set; }
        public bool IsInFloatingMode { get; private set; }
        public IBlade LeftBlade => leftBlade;
        public IBlade RightBlade => rightBlade;
        public ISaltSpreader SaltSpreader => saltSpreader;

        public void SetVehicle(Vehicle vehicle) => this.vehicle = vehicle;
        public void SetLiftInput(float input) => liftInput = Mathf.Clamp(input, -1f, 1f);
        public void SetSnowHeight(float height) => snowHeight = height;
        public void SetFloatingMode(bool floating) => IsInFloatingMode = floating;
        public void SetHydraulicFailure(bool failure) => hydraulicFailure = failure;

        public void SetTurnInput(float left, float right)
        {
            leftBlade.TurnInput = left;
            rightBlade.TurnInput = right;
        }

        private void Awake()
        {
            saltSpreader.Init();
            Lift = liftLimits.x;
            loweredPosition = transform.localPosition;
        }

        private void Update()
        {
            UpdateLift();
            float speed = vehicle != null ? vehicle.SpeedInMeterPerSecond() : 0f;
            // Snow above the blades' lower edge is what they push.
            float snowDiff = Mathf.Max(0f, snowHeight - Lift);
            leftBlade.UpdateBlade(snowDiff, speed);
            rightBlade.UpdateBlade(snowDiff, speed);
            saltSpreader.UpdateSaltPreader();
        }

        private void UpdateLift()
        {
            // Floating, the blades rest on the ground; a failed hydraulic holds them where they are.
            if (IsInFloatingMode) LiftSpeed = (liftLimits.x - Lift) / Mathf.Max(Time.deltaTime, 1e-4f);
            else LiftSpeed = hydraulicFailure ? 0f : liftInput * maxLiftSpeed;
            Lift = Mathf.Clamp(Lift + LiftSpeed * Time.deltaTime, liftLimits.x, liftLimits.y);
            Range = liftLimits.y - liftLimits.x;
            LiftFromMinimum = Lift - liftLimits.x;
            LiftPercentage = Mathf.InverseLerp(liftLimits.x, liftLimits.y, Lift);
            // The lift raises the plough, with its blades, above where it rests lowered.
            transform.localPosition = loweredPosition + Vector3.up * LiftFromMinimum;
        }
    }
}
