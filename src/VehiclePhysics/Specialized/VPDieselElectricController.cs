/*
 * Simulates a six-wheel diesel-electric vehicle. The diesel engine drives an alternator through a
 * hidden dummy wheel, and that power becomes torque at two independent electric motors, one per
 * side, each driving a differential through a reduction gear. DoUpdateBlocks reads the integer
 * inputs of data channel 0 and resolves the gear mode. It shapes throttle and retarder from speed
 * targets, derives the converter ratio and alternator slip, sets the motor torques and the
 * engine's reaction torque, then applies retarder, service, load dump and parking brakes and
 * steering. DoUpdateData publishes results to channel 1, and OnGUI draws the telemetry text built
 * in DoUpdateBlocks.
 */
using UnityEngine;
using System;

using EdyCommonTools;
using UnityEngine.Serialization;


namespace VehiclePhysics.Specialized
{
/// <summary>
/// Vehicle-Physics Diesel-Electric controller
/// </summary>
public class VPDieselElectricController : VehicleBase
{
	[Header("Diesel Electric Controller")]
	public VPWheelCollider wheelFL;
	public VPWheelCollider wheelFR;
	public VPWheelCollider wheelRL0;
	public VPWheelCollider wheelRR0;
	public VPWheelCollider wheelRL1;
	public VPWheelCollider wheelRR1;
	/// <summary>
	/// Hidden and disabled at initialization; its Wheel block (index 6) terminates the
	/// engine-alternator chain.
	/// </summary>
	public VPWheelCollider dummyWheel;

	public TireFriction tireFriction = new TireFriction();
	public Steering.Settings steering = new Steering.Settings();

	[Header("Diesel Generator")]
	public Engine.Settings engine = new Engine.Settings();
	[Range(0.0f,1.0f)]
	public float electricEfficiency = 0.85f;
	public float electricMinRpm = 880.0f;
	/// <summary>
	/// Outside neutral, an extra throttle rises as engine rpm drops below this: at ramp 0.1 and 895
	/// rpm it gives 0.5, and from 890 rpm down it gives 1.
	/// </summary>
	public float activityMinRpm = 900.0f;

	[Header("Transmission")]
	public float motorReductionRatio = 10.0f;
	/// <summary>
	/// Motor rpm between converterMinRpm and converterMaxRpm maps the converter ratio from its
	/// min-rpm value to its max-rpm value along a curve shaped by converterCurveBias.
	/// </summary>
	public float converterMinRpm = 300.0f;
	public float converterMaxRpm = 3000.0f;
	public float converterRatioAtMinRpm = 4.0f;
	public float converterRatioAtMaxRpm = 1.0f;
	[Range(0.0f,1.0f)]
	public float converterCurveBias = 0.2f;
	public float converterMultiplier = 0.6f;
	/// <summary>
	/// Engine-minus-field rpm difference that gives full alternator torque.
	/// </summary>
	public float transmissionMaxSlipRpm = 200.0f;
	[Range(0.0f,1.0f)]
	public float steerTorqueTransfer = 0.2f;
	public float gearChangeMaxSpeedKph = 0.5f;

	[Header("Retarder")]
	public float retarderMinRpm = 100.0f;
	public float retarderMaxRpm = 1200.0f;
	public float retarderMultiplier = 1.8f;
	/// <summary>
	/// Below this speed the retarder pedal threshold moves toward retarderToLoadDumpPedalRange, so
	/// further pedal travel engages the rear load dump brakes.
	/// </summary>
	public float retarderToLoadDumpSpeedKph = 5.0f;
	[Range(0.0f,1.0f)]
	public float retarderToLoadDumpPedalRange = 0.7f;

	[Header("Brakes")]
	public float frontServiceBrakeTorque = 100000.0f;
	/// <summary>
	/// Each of the four rear wheels receives half of this value times the rear brake factor.
	/// </summary>
	public float rearServiceBrakeTorque = 200000.0f;
	[Range(0.0f,1.0f)]
	public float serviceToRetarderRange = 0.7f;
	[Range(0.0f,1.0f)]
	public float maxServiceToRetarderInput = 0.5f;

	[Range(0.0f,1.0f)]
	[Header("Ramps")]
	public float forwardLimitRamp = 0.5f;
	[Range(0.0f,1.0f)]
	public float reverseLimitRamp = 0.5f;
	[Range(0.0f,1.0f)]
	public float cruiseControlRamp = 0.5f;
	[Range(0.0f,1.0f)]
	public float autoRetarderRamp = 0.25f;
	[Range(0.0f,1.0f)]
	public float activityRpmRamp = 0.1f;

	// Telemetry display and settings

	[Header("Telemetry")]
	public bool showTelemetry = false;
	/// <summary>
	/// A negative coordinate places the panel measured from the right or bottom screen edge.
	/// </summary>
	public Vector2 telemetryPosition = new Vector2(8.0f, 8.0f);

	public Font font;

	[Header("Settings")]
	public bool forwardSpeedLimit = false;
	public float forwardSpeedLimitKph = 10.0f;
	public float reverseSpeedLimitKph = 5.0f;
	public float cruiseControlSpeedKph = 20.0f;
	public float autoRetarderSpeedKph = 20.0f;

	[Header("Input")]
	public bool loadDumpBrakeSwitch = false;
	public bool parkingBrakeSwitch = false;
	/// <summary>
	/// Cruise raises throttle toward cruiseControlSpeedKph in drive; Retarder raises retarder input
	/// above autoRetarderSpeedKph outside reverse.
	/// </summary>
	public AutoSpeedMode autoSpeedMode = AutoSpeedMode.Off;


	public enum AutoSpeedMode { Off, Cruise, Retarder };


	// Internal state

	Engine m_engine;
	TorqueInjector m_alternator;
	DirectDrive m_motorL;
	DirectDrive m_motorR;
	Gear m_reductionL;
	Gear m_reductionR;
	/// <summary>
	/// Gear mode 2 is reverse, 3 neutral and 4 drive; the motor direction is this minus 3.
	/// </summary>
	int m_gearMode;
	/// <summary>
	/// Last accepted gear mode, restored when a requested change is rejected.
	/// </summary>
	int m_prevGearMode;
	float m_converterRpm;
	Steering m_steering;
	BiasedRatio m_converterRatio = new BiasedRatio();
	string m_telemetry;

	GUIStyle m_textStyle = new GUIStyle();


	//--- VehicleBase implementation ---------------------------------------------

	protected override void OnInitialize()
	{
		// The style is set only here, so changing the font afterwards has no effect on the
		// telemetry panel.
		UpdateTextStyle();

		SetNumberOfWheels(7); // 6 wheels + dummy axle wheel

		if (wheelFL == null || wheelFR == null || wheelRL0 == null || wheelRR0 == null || wheelRL1 == null || wheelRR1 == null) {
			Debug.LogError("Missing VPWheelCollider");
			return;
		}

		ConfigureWheelData(wheelState[0], wheels[0], wheelFL, true);
		ConfigureWheelData(wheelState[1], wheels[1], wheelFR, true);
		// Rear slots 2 and 3 hold both left wheels and slots 4 and 5 both right wheels, matching
		// the per-side differentials built below.
		ConfigureWheelData(wheelState[2], wheels[2], wheelRL0, false);
		ConfigureWheelData(wheelState[3], wheels[3], wheelRL1, false);
		ConfigureWheelData(wheelState[4], wheels[4], wheelRR1, false);
		ConfigureWheelData(wheelState[5], wheels[5], wheelRR0, false);
		ConfigureWheelData(wheelState[6], wheels[6], dummyWheel, false); // Dummy axle wheel

		dummyWheel.hidden = true;
		dummyWheel.enabled = false;

		// Core and powertrain

		m_engine = new Engine();
		m_alternator = new TorqueInjector();
		m_engine.settings = engine;
		// Chain dummy wheel, alternator, engine: the alternator's injected torque is the electric
		// load the engine feels.
		Block.Connect(new Block[] { wheels[6], m_alternator, m_engine });

		m_motorL = new DirectDrive();
		m_motorR = new DirectDrive();
		m_reductionL = new Gear();
		m_reductionR = new Gear();

		var axleL = new Differential();
		var axleR = new Differential();

		// Each differential ties the two wheels of one side together, so one motor drives a whole
		// side and the sides stay independent.
		axleL.settings.type               = Differential.Type.Viscous;
		axleR.settings.type               = Differential.Type.Viscous;

		axleL.settings.powerStiffness     = 0.95f;
		axleR.settings.powerStiffness     = 0.95f;
		axleL.settings.coastStiffness     = 0.95f;
		axleR.settings.coastStiffness     = 0.95f;
		axleL.settings.gearRatio          = 1.0f;
		axleR.settings.gearRatio          = 1.0f;

		Block.Connect(wheels[2], axleL, 0);
		Block.Connect(wheels[3], axleL, 1);
		Block.Connect(wheels[4], axleR, 0);
		Block.Connect(wheels[5], axleR, 1);
		// Each side runs motor, reduction gear, then differential.
		Block.Connect(new Block[] { axleL, m_reductionL, m_motorL });
		Block.Connect(new Block[] { axleR, m_reductionR, m_motorR });

		m_steering = new Steering();
		m_steering.settings = steering;
		m_steering.AddWheel(wheelState[0], GetWheelLocalPosition(wheelState[0].wheelCol), Steering.SteeringMode.Steerable, 1.0f);
		m_steering.AddWheel(wheelState[1], GetWheelLocalPosition(wheelState[1].wheelCol), Steering.SteeringMode.Steerable, 1.0f);

		// Data setup and initialization

		m_gearMode = 3;
		m_prevGearMode = 3;
		data.Set(0, 6, m_gearMode);
		m_converterRpm = 0;
	}

	void ConfigureWheelData(WheelState ws, Wheel wheel, VPWheelCollider wheelCol, bool steerable = false)
	{
		ws.wheelCol = wheelCol;
		ws.steerable = steerable;

		wheel.tireFriction = tireFriction;
		wheel.radius = wheelCol.radius;
		wheel.mass = wheelCol.mass;
	}


	protected override void DoUpdateBlocks()
	{
		// Inputs and internal data

		int[] inputs = data.Get(0);
		int ignitionInput = inputs[9];
		// Inputs are integers scaled by 10000, so 10000 means 1.0.
		float vehicleThrottle = Mathf.Clamp01(inputs[1] / 10000.0f);
		float vehicleBrake = Mathf.Clamp01(inputs[4] / 10000.0f);
		float vehicleRetarder = Mathf.Clamp01(inputs[2] / 10000.0f);
		float steerInput = Mathf.Clamp(inputs[0] / 10000.0f, -1.0f, 1.0f);
		m_gearMode = Mathf.Clamp(inputs[6], 2, 4);

		// Drive is refused while rolling backward, and reverse while rolling forward, faster than
		// the limit (0.5 kph is about 0.139 m/s); neutral is always accepted.
		if (m_gearMode != m_prevGearMode) {
			if ((m_gearMode == 4 && speed < -gearChangeMaxSpeedKph/3.6f) ||
				(m_gearMode == 2 && speed > gearChangeMaxSpeedKph/3.6f)) {
				m_gearMode = m_prevGearMode;
			} else {
				m_prevGearMode = m_gearMode;
			}
		}

		float activityThrottle = 0;
		if (m_gearMode != 3) {
			activityThrottle = Mathf.Clamp01((activityMinRpm - m_engine.sensorRpm) * activityRpmRamp);
			// Combines activity and pedal throttle: activity 0.5 with pedal 0.4 gives 0.5 + 0.4 *
			// 0.5 = 0.7.
			vehicleThrottle = activityThrottle + vehicleThrottle * (1.0f - activityThrottle);
		}

		float speedKph = MathUtility.FastAbs(speed) * 3.6f;

		if (m_gearMode == 2) {
			// Reverse limit example: limit 5 kph, speed 4.8 kph, ramp 0.5 gives 0.2 * 0.5 * 3.6 =
			// 0.36 maximum throttle.
			float speedThrottle = Mathf.Clamp01((reverseSpeedLimitKph - speedKph) * reverseLimitRamp * 3.6f);
			vehicleThrottle = Mathf.Min(vehicleThrottle, speedThrottle);
		} else if (m_gearMode == 4) {
			float speedThrottle = 0;
			if (autoSpeedMode == AutoSpeedMode.Cruise) speedThrottle = Mathf.Clamp01((cruiseControlSpeedKph - speedKph) * cruiseControlRamp * 3.6f);
			float limitThrottle = 1;
			if (forwardSpeedLimit) limitThrottle = Mathf.Clamp01((forwardSpeedLimitKph - speedKph) * forwardLimitRamp * 3.6f);
			// Cruise can only raise the throttle, and the forward limit then caps the result.
			vehicleThrottle = Mathf.Min(Mathf.Max(vehicleThrottle, speedThrottle), limitThrottle);
		}

		// Automatic retarder when not in Reverse mode.

		if (m_gearMode != 2) {
			if (autoSpeedMode == AutoSpeedMode.Retarder) {
				// Example: target 20 kph, ramp 0.25, speed 21 kph gives retarder input 0.9.
				float speedThrottle = Mathf.Clamp01((speedKph - autoRetarderSpeedKph) * autoRetarderRamp * 3.6f);
				vehicleRetarder = Mathf.Max(vehicleRetarder, speedThrottle);
			}
		}

		// The brake pedal applies the service brakes along the first part of its travel.
		// Beyond that point it also adds retarder input.

		float serviceToRetarderWeight = Mathf.InverseLerp(0, serviceToRetarderRange, vehicleBrake);

		// At range 0.7 and pedal 0.85 the service weight is already 1 and the retarder gets at
		// least 0.5 * maxServiceToRetarderInput.
		if (vehicleBrake > serviceToRetarderRange) {
			float serviceThrottle = Mathf.InverseLerp(serviceToRetarderRange, 1.0f, vehicleBrake) * maxServiceToRetarderInput;
			vehicleRetarder = Mathf.Max(vehicleRetarder, serviceThrottle);
		}

		//
		// Diesel-electric transmission
		//

		bool retarderActive = vehicleRetarder > 0.05f;
		bool serviceThrottleAssistedByRetarder = vehicleBrake > 0.05f;

		m_engine.ignitionInput = ignitionInput;
		// While retarding or braking, the engine only gets the activity throttle and pedal
		// throttle is ignored.
		m_engine.throttleInput = ((retarderActive || serviceThrottleAssistedByRetarder) ? activityThrottle : vehicleThrottle);

		m_motorL.maxRpm = float.PositiveInfinity;
		m_motorR.maxRpm = float.PositiveInfinity;
		// Motors get full input whenever the engine works; their actual torque is bounded by
		// maxMotorTorque below.
		m_motorL.motorInput = (m_engine.sensorWorking ? 1.0f : 0.0f);
		m_motorR.motorInput = m_motorL.motorInput;

		m_reductionL.ratio = motorReductionRatio;
		m_reductionR.ratio = motorReductionRatio;

		int motorDirection = m_gearMode - 3;

		// Load dump retarder: in Neutral the retarder pedal acts in the direction of motion
		float loadDumpRetarder = 1;

		// In neutral with the retarder active, direction follows motion so the converter ratio is
		// nonzero, and the retarding fades in between half and all of retarderToLoadDumpSpeedKph;
		// otherwise loadDumpRetarder stays 1.
		if (motorDirection == 0 && retarderActive) {
			motorDirection = speed >= 0 ? 1 : -1;
			loadDumpRetarder = vehicleRetarder * Mathf.InverseLerp(retarderToLoadDumpSpeedKph * 0.5f, retarderToLoadDumpSpeedKph, speedKph);
		}

		// Signed average of both motors in rpm.
		float motorRpm = (m_motorL.angularVelocity + m_motorR.angularVelocity) * 0.5f * Block.WToRpm;
		float electricRatio = Mathf.InverseLerp(converterMinRpm, converterMaxRpm, MathUtility.FastAbs(motorRpm));
		// The ratio carries the motor direction, so it is zero in neutral without retarding.
		float converterRatio = m_converterRatio.BiasedLerp(converterRatioAtMinRpm, converterRatioAtMaxRpm, electricRatio, converterCurveBias) * motorDirection;
		m_converterRpm = motorRpm * converterRatio * converterMultiplier;

		// The alternator field follows the converter rpm, based on the engine rpm
		// up to the minimum electric rpm.

		float alternatorRpm = Mathf.Min(m_engine.sensorRpm, electricMinRpm);
		// Example: engine 1200 rpm, electricMinRpm 880 and converter rpm 500 give field 880; slip
		// (1200 - 880) / 200 = 1.6, clamped to 1 for alternator torque.
		float alternatorFieldRpm = (m_converterRpm < 0) ? alternatorRpm + m_converterRpm : Mathf.Max(m_converterRpm, alternatorRpm);
		float transmissionSlip = (m_engine.sensorRpm - alternatorFieldRpm) / transmissionMaxSlipRpm * loadDumpRetarder;

		float maxAlternatorTorque = m_engine.CalculateTorque(m_engine.sensorRpm, 1.0f) * electricEfficiency;
		float alternatorTorque = Mathf.Clamp(transmissionSlip, -1.0f, 1.0f) * maxAlternatorTorque;
		// Maps steer input to a left share around 0.5, plus or minus half of steerTorqueTransfer.
		float torqueTransferRatio = steerInput * Mathf.Clamp01(steerTorqueTransfer) * 0.5f + 0.5f;

		float amL, amR;
		// Shares swap when torque opposes motor rotation, so the side with more driving torque
		// gets less when the motors hold back.
		if (Mathf.Sign(motorRpm) == Mathf.Sign(alternatorTorque)) {
			amL = torqueTransferRatio;
			amR = 1.0f - torqueTransferRatio;
		} else {
			amL = 1.0f - torqueTransferRatio;
			amR = torqueTransferRatio;
		}

		m_motorL.maxMotorTorque = alternatorTorque * converterRatio * amL;
		m_motorR.maxMotorTorque = alternatorTorque * converterRatio * amR;

		// Reaction on the engine: motor torque referred back through the converter ratio and
		// efficiency, amplified when slip exceeds 1; the direction check avoids dividing by a zero
		// ratio.
		m_alternator.torque = (motorDirection != 0) ? -(m_motorL.torque + m_motorR.torque) / converterRatio / electricEfficiency * Mathf.Max(1.0f, transmissionSlip) : 0;


		//--- Retarder ---

		float retarderPedalDumpThreshold = Mathf.Lerp(retarderToLoadDumpPedalRange, 1, speedKph / retarderToLoadDumpSpeedKph);
		float retarderThrottle = Mathf.Clamp01(vehicleRetarder / retarderPedalDumpThreshold);
		float retarderLoadDump = (vehicleRetarder > retarderPedalDumpThreshold) ? (vehicleRetarder - retarderPedalDumpThreshold) / (1.0f - retarderPedalDumpThreshold) : 0.0f;
		float retarderRatio = Mathf.InverseLerp(retarderMinRpm, retarderMaxRpm, MathUtility.FastAbs(motorRpm));
		// Made positive because brake torque opposes rotation either way; split in quarters over
		// the four rear wheels.
		float retarderTorque = MathUtility.FastAbs(retarderThrottle * maxAlternatorTorque * converterRatio * motorReductionRatio * retarderRatio * retarderMultiplier * loadDumpRetarder);

		wheels[2].AddBrakeTorque(retarderTorque * 0.25f);
		wheels[3].AddBrakeTorque(retarderTorque * 0.25f);
		wheels[4].AddBrakeTorque(retarderTorque * 0.25f);
		wheels[5].AddBrakeTorque(retarderTorque * 0.25f);


		//--- Service brakes ---

		float serviceFront = frontServiceBrakeTorque * serviceToRetarderWeight;
		// Front service torque is split evenly over the two front wheels.
		wheels[0].AddBrakeTorque(serviceFront * 0.5f);
		wheels[1].AddBrakeTorque(serviceFront * 0.5f);

		// The load dump brake is disabled when the ignition is off.

		float loadDumpRetardInput = (ignitionInput < 0) ? 0.0f : (loadDumpBrakeSwitch) ? 1 : retarderLoadDump;
		float manualBrake = parkingBrakeSwitch ? 1.0f : 0;

		// The rear brake factor is the strongest of service pedal, load dump and parking brake.
		float rearRetarderActive = Mathf.Max(serviceToRetarderWeight, Mathf.Max(loadDumpRetardInput, manualBrake));
		float serviceRear = rearRetarderActive * rearServiceBrakeTorque;
		wheels[2].AddBrakeTorque(serviceRear * 0.5f);
		wheels[3].AddBrakeTorque(serviceRear * 0.5f);
		wheels[4].AddBrakeTorque(serviceRear * 0.5f);
		wheels[5].AddBrakeTorque(serviceRear * 0.5f);


		//--- Steering ---

		m_steering.steerInput = steerInput;
		m_steering.DoUpdate();


		//--- Telemetry ---

		if (showTelemetry) {
			// Built only while telemetry is shown; OnGUI displays the last built text.
			m_telemetry = string.Format(
				"Left motor (rpm):       {0,4:0.}\n" +
				"Right motor (rpm):      {1,4:0.}\n" +
				"Combined:               {2,4:0.}  ({3})\n" +
				"Converter ratio:      {4,6:0.000}\n" +
				"Converter rpm:         {5,5:0.}\n" +
				"Aleternator field rpm: {6,5:0.}\n" +
				"Transmission slip:    {7,6:0.000}\n" +
				"Alternator torque:    {8,6:0.}\n" +
				"Electric torque:      {9,6:0.}\n" +
				"Left wheel torque:    {10,6:0.}  ({11})\n" +
				"Right wheel torque:   {12,6:0.}  ({13})\n" +
				"\n" +
				"Retarder ratio:          {14,6:0.000}\n" +
				"Retarder brake torque:{15,9:0.}\n" +
				"Front brake torque:   {16,9:0.}\n" +
				"Rear brake torque:    {17,9:0.}\n",
				m_motorL.angularVelocity * Block.WToRpm, m_motorR.angularVelocity * Block.WToRpm,
				motorRpm, electricRatio.ToString("0%"),
				converterRatio, m_converterRpm,
				alternatorFieldRpm, transmissionSlip,
				m_alternator.torque, alternatorTorque,
				m_motorL.torque, amL.ToString("0%"),
				m_motorR.torque, amR.ToString("0%"),
				retarderRatio, retarderTorque, serviceFront, serviceRear);
		}
	}


	protected override void DoUpdateData()
	{
		int[] outputs = data.Get(1);

		// Outputs are scaled by 1000 to fit integer slots.
		outputs[0]  = (int)(speed * 1000);
		outputs[1]  = (int)(m_engine.sensorRpm * 1000);
		outputs[2]  = (m_engine.sensorStalled ? 1 : 0);
		outputs[3]  = (m_engine.sensorWorking ? 1 : 0);
		outputs[4]  = (m_engine.sensorStarting ? 1 : 0);
		outputs[5]  = (m_engine.sensorRpmLimiter ? 1 : 0);
		outputs[7]  = (int)(m_engine.sensorFlywheelTorque * 1000.0f);
		outputs[8]  = (int)(m_engine.sensorPower * 1000.0f);
		// A negative engine load is published as -1.
		outputs[6]  = (m_engine.sensorLoad < 0) ? -1 : (int)(m_engine.sensorLoad * 1000.0f);
		outputs[9]  = (int)(m_engine.sensorFuelRate * 1000.0f);
		outputs[21] = (int)(m_engine.CalculateInstantFuelConsumption(speed) * 1000.0f);
		outputs[13] = m_gearMode;
		outputs[16] = (int)(m_converterRpm * 1000.0f);

		// In "Drive" modes the gear input (non-driver forced gear) is set to the current gear mode to simplify reading from behaviors and the editor.

		int[] outputInputs = data.Get(0);
		// Writes the accepted gear mode back to input slot 6, so a rejected request is replaced
		// there.
		outputInputs[6] = m_gearMode;
	}


	void OnGUI()
	{
		if (showTelemetry) {
			float telemetryWidth = 260;
			// Height fits 16 text lines plus the 24-pixel title offset and 12 pixels of padding.
			float telemetryHeight = 16 * m_textStyle.lineHeight + 24 + 12;
			float posX = (telemetryPosition.x < 0) ? Screen.width + telemetryPosition.x - telemetryWidth : telemetryPosition.x;
			float posY = (telemetryPosition.y < 0) ? Screen.height + telemetryPosition.y - telemetryHeight : telemetryPosition.y;

			Rect boxRect = new Rect(posX, posY, telemetryWidth, telemetryHeight);
			GUI.Box(boxRect, "Diesel-Engine controller");

			boxRect.x += 8;
			boxRect.y += 24;
			GUI.Label(boxRect, m_telemetry, m_textStyle);
		}
	}


	//--- Support methods --------------------------------------------------------

	void UpdateTextStyle()
	{
		m_textStyle.font = font;
		m_textStyle.fontSize = 10;
		m_textStyle.normal.textColor = Color.white;
	}


	//--- Communication ----------------------------------------------------------

	public override int GetWheelIndex (int axle, WheelPos position = WheelPos.Default)
	{
		// Axle 0 is the front pair; axle 1 covers all four rear wheels, positions clamped to 0..3
		// and offset by 2; any other axle returns -1.
		if (axle == 0) {

			int pos = (int)position;
			if (pos < 0) pos = 0;
			else if (pos > 1) pos = 1;
			return pos;

		} else if (axle == 1) {

			int pos = (int)position;
			if (pos < 0) pos = 0;
			else if (pos > 3) pos = 3;
			return (pos + 2);

		} else return -1;
	}

	/// <summary>
	/// All four rear wheels are reported as one axle, giving two in total.
	/// </summary>
	public override int GetAxleCount()
	{
		return 2;
	}

	public override int GetWheelsInAxle(int axle)
	{
		switch (axle) {
		  case 0 : return 2;
		  case 1 : return 4;
		} return 0;
	}

	public override object GetInternalObject(Type type)
	{
		// Only the engine and its settings are exposed; other types return null.
		if (type == typeof(Engine)) return m_engine;
		if (type == typeof(Engine.Settings)) return engine;
		return null;
	}
}

} // namespace VehiclePhysics.Specialized
