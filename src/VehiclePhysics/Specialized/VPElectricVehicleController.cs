using UnityEngine;
using System;

using EdyCommonTools;
using UnityEngine.Serialization;


namespace VehiclePhysics.Specialized
{
public class VPElectricVehicleController : PlatformVehicleBase
{
	//--- Fields with customized inspector ---------------------------------------

	public enum DrivenAxle { Front, Rear }

	/// <summary>
	/// Electric motor parameters
	/// </summary>
	public ElectricMotor.Settings electricMotor = new ElectricMotor.Settings();

	/// <summary>
	/// Differential settings
	/// </summary>
	public Differential.Settings differential = new Differential.Settings();

	/// <summary>
	/// Driven axle in the vehicle
	/// </summary>
	public DrivenAxle drivenAxle = DrivenAxle.Front;

	/// <summary>
	/// Inertia and center of gravity adjust
	/// </summary>
	public Inertia.Settings inertia = new Inertia.Settings();

	/// <summary>
	/// Wheel tire friction settings
	/// </summary>
	public TireFriction tireFriction = new TireFriction();

	/// <summary>
	/// Front wheels steering settings
	/// </summary>
	public Steering.Settings steering = new Steering.Settings();

	/// <summary>
	/// Base brakes torque at each wheel
	/// </summary>
	public Brakes.Settings brakes = new Brakes.Settings();

	/// <summary>
	/// Steering adjust based on speed
	/// </summary>
	public SteeringAids.Settings steeringAids = new SteeringAids.Settings();

	/// <summary>
	/// Automatic speed control based on braking+acceleration
	/// </summary>
	public SpeedControl.Settings speedControl = new SpeedControl.Settings();

	/// <summary>
	/// Anti-lock braking system settings
	/// </summary>
	public Brakes.AbsSettings antiLockBraking = new Brakes.AbsSettings();

	/// <summary>
	/// Traction control (TCS/ASR) settings
	/// </summary>
	public TractionControl.Settings tractionControl = new TractionControl.Settings();

	/// <summary>
	/// Stability control (ESP/ESC) settings
	/// </summary>
	public StabilityControl.Settings stabilityControl = new StabilityControl.Settings();

	/// <summary>
	/// Anti-spin settings
	/// </summary>
	public AntiSpin.Settings antiSpin = new AntiSpin.Settings();


	/// <summary>
	/// Max speed for changes between Reverse, Park and Neutral
	/// </summary>
	public float gearChangeMaxSpeed = 0.14f; // This speed corresponds to 0.5 km/h

	/// <summary>
	/// Limiter factor for reverse gear
	/// </summary>
	[Range(0.0f,1.0f)]
	public float reverseGearLimiter = 0.15f;

	[SerializeField]
	[HideInInspector]
	int m_version = 1;


	//--- VPElectricVehicles internal implementation -----------------------------

	// Internal state

	Inertia m_inertia;
	Steering m_steering;
	Brakes m_brakes;
	StabilityControl m_stabilityControl;
	ElectricAxlePowertrain m_powertrain;

	// Logical variables

	bool m_motorActive;
	int m_gearMode;
	int m_prevGearMode;


	protected override void OnDeserialized()
	{
		if (m_version < 2) {

		}
	}


	protected override void OnInitialize()
	{
		// Basic core blocks

		m_inertia = new Inertia();
		m_inertia.settings = inertia;
		m_inertia.Initialize(cachedRigidbody);

		m_steering = new Steering();
		m_steering.settings = steering;

		m_brakes = new Brakes();
		m_brakes.settings = brakes;
		m_brakes.absSettings = antiLockBraking;

		InitializeAxles(tireFriction, m_steering, m_brakes);

		m_stabilityControl = new StabilityControl();
		m_stabilityControl.settings = stabilityControl;

		// Rear or front driven

		if (drivenAxle == DrivenAxle.Front) m_powertrain = new ElectricAxlePowertrain(wheels, 0, 1);
		else								m_powertrain = new ElectricAxlePowertrain(wheels, 2, 3);

		// Powertrain setup

		m_powertrain.electricMotor.settings = electricMotor;
		m_powertrain.differential.settings = differential;
		m_powertrain.antiSpin.settings = antiSpin;

		// Data setup and initialization

		m_gearMode = 3;
		m_prevGearMode = 3;
		data.Set(0, 6, m_gearMode);

		m_motorActive = false;
	}


	protected override void DoUpdateBlocks()
	{
		//--- Inputs from vehicle data ---

		int[] inputs = data.Get(0);

		// a) Behavior inputs
		float vehicleThrottle = inputs[1] / 10000.0f;
		float vehicleBrake = inputs[2] / 10000.0f;
		float steerInput = inputs[0] / 10000.0f;
		float vehicleHandbrake = inputs[3] / 10000.0f;
		int vehicleGear = inputs[6];
		int ignitionInput = inputs[9];

		// b) Settings
		int[] settings = data.Get(2);


		//--- Preliminary processing ---

		// Parking lock
		m_powertrain.parkingLock.stateVehicleThrottle = vehicleThrottle;
		m_powertrain.parkingLock.stateVehicleBrake = vehicleBrake;

		// Inhibit the motor if it's off
		if (ignitionInput < 0) m_motorActive = false;
		else if (ignitionInput > 0) m_motorActive = true;

		// Gear mode. Clamping limits it to Parking, Reverse, Neutral or Drive

		m_gearMode = Mathf.Clamp(vehicleGear, 1, 4);

		if (m_gearMode != m_prevGearMode) {
			// Entering or leaving Park also needs the parking lock to report that it can change
			// state. Otherwise the previous mode is kept.
			if ((m_gearMode   == 4 && speed <  -gearChangeMaxSpeed) ||
			    (m_gearMode   == 2 && speed >   gearChangeMaxSpeed) ||
				(m_gearMode   == 1 && m_prevGearMode != 1 && !m_powertrain.parkingLock.sensorCanEngageParkMode) ||
				(m_gearMode   != 1 && m_prevGearMode == 1 && !m_powertrain.parkingLock.sensorCanDisengageParkMode)) {
				m_gearMode = m_prevGearMode;
			} else {
				m_prevGearMode = m_gearMode;
			}
		}

		// Vehicle data gear from driver mode
		int gear = m_gearMode - 3;

		// Park engages the parking lock and leaves the motor in neutral.
		if (gear < -1) {
			m_powertrain.parkingLock.parkModeInput = true;
			gear = 0;
		} else {
			m_powertrain.parkingLock.parkModeInput = false;
		}

		// Limiter setup for reverse gear

		if (m_gearMode == 2) m_powertrain.electricMotor.limiterInput = reverseGearLimiter;
		else				 m_powertrain.electricMotor.limiterInput = 1.0f;


		// Disable throttle when motor is off
		if (!m_motorActive) {
			vehicleThrottle = 0;
			gear = 0;
		}
		else {
			// Speed control
			vehicleThrottle = SpeedControl.GetThrottle(speedControl, inputs, data.Get(1), Gearbox.Type.Manual);
		}


		// Steering aids, unless disabled in the settings
		if (settings[8] != 2)
			SteeringAids.Apply(this, steering, steeringAids, ref steerInput);

		// Steering
		m_steering.steerInput = steerInput;
		m_steering.DoUpdate();


		// TCS (Traction control)

		int tcs = settings[6];
		// Traction control runs when it is enabled and not forced off (2), or when it is forced on
		// (1) regardless of the setting.
		if ((tractionControl.enabled && tcs != 2) ||
				tcs == 1) {
			// The sign of the gear flips the wheel-to-motor rpm relation in Reverse. In neutral it
			// gives 0.
			float wheelRpmMultiplier = differential.gearRatio * Mathf.Sign(gear);
			float maxEngineRpm = TractionControl.GetMaxEngineRpm(this, tractionControl, m_powertrain.leftWheelIndex, m_powertrain.rightWheelIndex, wheelRpmMultiplier, electricMotor.maxRpm);
			// A non-positive rpm from traction control means no limit is needed.
			m_powertrain.electricMotor.limitRpm = maxEngineRpm > 0;
			m_powertrain.electricMotor.limitRpmTarget = maxEngineRpm;
		} else {
			m_powertrain.electricMotor.limitRpm = false;
		}


		// ESC. ESC must be applied before throttle

		m_stabilityControl.escOverride = (StabilityControl.Override)settings[5];
		// This must run before the throttle is handed to the motor, because it scales
		// vehicleThrottle.
		float stabilityControlThrottleFactor = m_stabilityControl.ApplyAndGetThrottleFactor(this, m_brakes, steering.maxSteerAngle * m_steering.steerInput);
		vehicleThrottle *= stabilityControlThrottleFactor;


		// Anti-spin control (anti-slip / differential antilock)

		m_powertrain.antiSpin.asrOverride = (AntiSpin.Override)settings[7];
		m_powertrain.antiSpin.Apply(this, m_brakes, m_powertrain.leftWheelIndex, m_powertrain.rightWheelIndex);


		// Abs

		m_brakes.absOverride = (Brakes.AbsOverride)settings[4];

		// Brakes (pedal or automated)
		m_brakes.brakeInput = vehicleBrake;
		m_brakes.handbrakeInput = vehicleHandbrake;
		m_brakes.DoUpdate();

		// Electric motor
		m_powertrain.electricMotor.gearInput = gear;
		m_powertrain.electricMotor.throttleInput = vehicleThrottle;
		m_powertrain.electricMotor.brakePressure = m_brakes.sensorBrakePressure;

		// Differential
		m_powertrain.differentialOverride = (ElectricAxlePowertrain.DifferentialOverride)settings[0];


		// Additional dynamics adjustment override
		m_inertia.DoUpdate(cachedRigidbody);
	}


	protected override void DoUpdateData()
	{
		int[] inputData = data.Get(0);     // General setup and behavior inputs
		int[] outputData = data.Get(1);    // Values sent by the vehicle to behaviors

		// General
		outputData[0] = (int)(speed * 1000);
		int ignitionInput = inputData[9];
		// Output 2 is 1 only while the ignition is not negative and the motor is inactive.
		outputData[2] = (((ignitionInput < 0) || (m_motorActive)) ? 0 : 1);
		outputData[4] = ((ignitionInput > 0) ? 1 : 0);
		outputData[3] = (m_motorActive ? 1 : 0);

		int gear = m_powertrain.electricMotor.gearInput;
		outputData[12] = gear;
		outputData[13] = m_gearMode;		// Driver gear

		float motorRpm = m_powertrain.electricMotor.sensorRpm;
		outputData[1] = (int)(motorRpm * 1000);
		float motorTorque = m_powertrain.electricMotor.sensorRotorTorque;
		outputData[7] = (int)(motorTorque * 1000);
		float motorPower = m_powertrain.electricMotor.sensorElectricalPower;
		outputData[8] = (int)motorPower;
		float motorLoad = m_powertrain.electricMotor.sensorLoad;
		outputData[6] = (int)(motorLoad * 1000);

		// Output 11 is a fixed ratio of 1 scaled by 1000, with no gearbox in between.
		outputData[11] = 1000;
		outputData[10] = (int)(motorTorque * 1000);
		outputData[16] = (int)(motorRpm * 1000);

		outputData[17] = (m_brakes.sensorAbsEngaged ? 1 : 0);
		outputData[19] = (m_stabilityControl.sensorEngaged ? 1 : 0);
		outputData[20] = (m_powertrain.antiSpin.sensorEngaged ? 1 : 0);
		outputData[18] = (m_powertrain.electricMotor.sensorTorqueLimited ? 1 : 0);

		// Steering info and debug
		outputData[22] = (int)(m_steering.steerInput * 10000.0f);

		outputData[24] = (int)(m_brakes.sensorBrakePressure * 1000.0f);

		// In "Drive" modes the gear input (non-driver forced gear) is set to the current gear mode to simplify reading from behaviors and the editor.
		int[] outputInputs = data.Get(0);
		outputInputs[6] = m_gearMode;
	}


	//--- Vehicle communication internal methods ---------------------------------

	// Method to communicate information between blocks and behaviors
	// You'll be passing here the target class and returning a object reference.
	public override object GetInternalObject(Type type)
	{
		if (type == typeof(StabilityControl)) return m_stabilityControl;
		if (type == typeof(AntiSpin)) return m_powertrain.antiSpin;
		if (type == typeof(Inertia)) return m_inertia;

		if (type == typeof(Steering.Settings)) return steering;

		return null;
	}

	// -- Gizmos ----------------------------------------------------------------
	void OnDrawGizmos()
	{
	}

}	// VPElectricVehicleController

} // VehiclePhysics.Specialized namespace
