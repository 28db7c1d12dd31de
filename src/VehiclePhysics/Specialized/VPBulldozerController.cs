/*
 * Simulates a tracked bulldozer. Eight wheel colliders, four per side, are locked together into
 * two track blocks. Each block drives through its own steering clutch into a viscous final
 * differential, then a gearbox and an engine. DoUpdateBlocks reads integer input channels scaled
 * by 10000 and sets engine target rpm, gear, clutch lock and per-side brake torque, then swaps the
 * track colliders' materials. DoUpdateData writes sensor values back, mostly scaled by 1000.
 * OnCollision queues raw collisions, and UpdateTracks drains them before each dynamics step,
 * spreading the vertical force over each side's wheels by suspension compression.
 */
using UnityEngine;
using System.Collections.Generic;
using VehiclePhysics;


namespace VehiclePhysics.Specialized
{

public class VPBulldozerController : VehicleBase
{
	// -----  INSPECTOR TWEAKABLE PARAMETERS  -----

	[Space(5)]
	public float trackFriction = 0.85f;
	/// <summary>
	/// Scales the linear track speed, which is wheel 0's radius times average angular velocity,
	/// before it is sent to the animators' 'Speed' parameter.
	/// </summary>
	public float trackAnimationMultiplier = 1.0f;

	[Header("Transmission")]
	public Engine.Settings engine = new Engine.Settings();
	/// <summary>
	/// Engine target rpm at full throttle with the clutch pedal released; the target is lerped
	/// between the engine's idleRpm and this value.
	/// </summary>
	public float fastIdleRpm = 2000;
	public Engine.ClutchSettings clutch = new Engine.ClutchSettings();
	public Gearbox.Settings gearbox = new Gearbox.Settings();
	public float finalGearRatio = 3.4f;
	public float frictionalDragTorque = 1000;  // Brake torque always applied to the tracks as drag
	public float maxBrakeTorque = 10000;       // Torque that is applied to the track wheels when the service brake is applied

	[Header("Numerical Solver"), Range(0f, 1f)]
	public float engineReactionFactor = 0.95f;
	[Range(0f, 1f)]
	public float finalAxleStiffness = 0.98f;
	[Range(0.01f, 1f)]
	public float steeringClutchInertia = 0.2f;


	// -----  VARIABLES  -----

	// Track settings
	[Header("Tracks")]
	public VPWheelCollider leftTrack0;
	/// <summary>
	/// Left track wheels become wheel indices 0-3 and right track wheels 4-7, in declaration order.
	/// OnInitialize stops early if any of the eight is unassigned.
	/// </summary>
	public VPWheelCollider leftTrack1;
	public VPWheelCollider leftTrack2;
	public VPWheelCollider leftTrack3;
	[Space(5)]
	public VPWheelCollider rightTrack0;
	public VPWheelCollider rightTrack1;
	public VPWheelCollider rightTrack2;
	public VPWheelCollider rightTrack3;

	/// <summary>
	/// Track colliders decide which side a collision belongs to and get their material swapped
	/// every update. Either one may be null; every use checks it first.
	/// </summary>
	[Space(5)]
	public Collider leftTrackCollider;
	public Collider rightTrackCollider;

	public Animator leftTrackAnimator;		// Animator that represent the animation of the left track. Must have a parameter 'Speed'.
	public Animator rightTrackAnimator;

	// Friction settings shared by all wheels
	TireFriction				m_tireFriction = new TireFriction();			// Friction setting of all the wheels
	/// <summary>
	/// The static material gets trackFriction, while the dynamic one has zero friction.
	/// trackFriction is read only in Awake, so later changes to it have no effect.
	/// </summary>
	PhysicMaterial				m_staticTrack;
	PhysicMaterial				m_dynamicTrack;
	/// <summary>
	/// Filled by OnCollision between dynamics steps and emptied by UpdateTracks, so each collision
	/// is counted once.
	/// </summary>
	List<Collision>				m_collisions = new List<Collision>();

	// Common elements
	Engine						m_engine;
	Gearbox						m_gearbox;
	Differential				m_differential;
	Clutch						m_leftClutch;	// Clutch/Brake for left track
	Clutch						m_rightClutch;	// Clutch/Brake for right track

	/// <summary>
	/// Holds a Gearbox.AutomaticGear value as an int; outside parking brake it is clamped to the
	/// R..D range.
	/// </summary>
	int							m_gearMode;			// Current gear mode
	/// <summary>
	/// Positive values are forward gears, negative values reverse gears, and 0 is neutral.
	/// </summary>
	int							m_selectedGear;	// Gear number selected within the current gear mode
	bool						m_parkingBrake;


	// Data channel indices

	static class Channel
	{
		/// <summary>
		/// Input and Output are channel ids for data.Get. The other constants index the returned
		/// int arrays.
		/// </summary>
		public const int Input = 0;
		public const int Output = 1;

		public const int InputSteering = 0;
		public const int InputThrottle = 1;
		public const int InputBrake = 2;
		public const int InputHandbrake = 3;
		public const int InputClutch = 4;
		public const int InputGearMode = 6;
		public const int InputGearShift = 7;
		public const int InputIgnition = 9;

		public const int OutputSpeed = 0;
		public const int OutputRPM = 1;
		public const int OutputStalled = 2;
		public const int OutputWorking = 3;
		public const int OutputStarting = 4;
		public const int OutputRPMLimiter = 5;
		public const int OutputLoad = 6;
		public const int OutputFlywheelTorque = 7;
		public const int OutputPower = 8;
		public const int OutputFuelRate = 9;
		public const int OutputTorque = 10;
		public const int OutputClutchLock = 11;
		public const int OutputGearSelected = 12;
		public const int OutputGearMode = 13;
		public const int OutputGearShifting = 14;
		public const int OutputGearRPM = 16;
	}


	/// <summary>
	/// Runs before OnInitialize, so both track materials exist before UpdateTrackColliders assigns
	/// them.
	/// </summary>
	void Awake()
	{
		m_staticTrack = CreatePhysicMaterial(name + " | Static Track");
		m_dynamicTrack = CreatePhysicMaterial(name + " | Dynamic Track");

		m_staticTrack.staticFriction = trackFriction;
		m_staticTrack.dynamicFriction = trackFriction;
		m_dynamicTrack.staticFriction = 0.0f;
		m_dynamicTrack.dynamicFriction = 0.0f;
	}


	protected override void OnInitialize ()
	{
		// Setup the number of wheels

		SetNumberOfWheels(8);

		// On failure this returns before the drivetrain is built and before the collision and
		// pre-step callbacks are registered.
		if (leftTrack0 == null || leftTrack1 == null || leftTrack2 == null || leftTrack3 == null || rightTrack0 == null || rightTrack1 == null || rightTrack2 == null || rightTrack3 == null) {
			DebugLogError("Missing VPWheelCollider");
			return;
		}

		// Copy the wheel information to our internal structures

		ConfigureWheelData(wheelState[0], wheels[0], leftTrack0);
		ConfigureWheelData(wheelState[1], wheels[1], leftTrack1);
		ConfigureWheelData(wheelState[2], wheels[2], leftTrack2);
		ConfigureWheelData(wheelState[3], wheels[3], leftTrack3);
		ConfigureWheelData(wheelState[4], wheels[4], rightTrack0);
		ConfigureWheelData(wheelState[5], wheels[5], rightTrack1);
		ConfigureWheelData(wheelState[6], wheels[6], rightTrack2);
		ConfigureWheelData(wheelState[7], wheels[7], rightTrack3);

		// Final drive

		m_engine = new Engine();
		m_engine.settings = engine;
		m_engine.clutchSettings = clutch;

		m_gearbox = new Gearbox();
		m_gearbox.settings = gearbox;

		m_differential = new Differential();
		m_differential.settings.type = Differential.Type.Viscous;
		m_differential.settings.preload = 0;

		m_leftClutch = new Clutch();
		m_rightClutch = new Clutch();

		// Drivetrain composition

		Block leftTrackBlock = BuildTrackBlock(wheels[0], wheels[1], wheels[2], wheels[3]);
		Block rightTrackBlock = BuildTrackBlock(wheels[4], wheels[5], wheels[6], wheels[7]);

		Block.Connect(leftTrackBlock, m_leftClutch);
		Block.Connect(rightTrackBlock, m_rightClutch);

		Block.Connect(m_leftClutch, m_differential, 0);
		Block.Connect(m_rightClutch, m_differential, 1);

		Block.Connect(m_differential, m_gearbox);
		Block.Connect(m_gearbox, m_engine);

		// UpdateTracks runs before each dynamics step, so the collisions queued by OnCollision are
		// applied to the suspension in the same step.
		onRawCollision += OnCollision;
		onPreDynamicsStep += UpdateTracks;

		vehicleSleepCriteria = VehicleSleepCriteria.Relaxed;

		// Only done for assigned colliders; the offset value is shared by both tracks.
		if (leftTrackCollider != null)
			leftTrackCollider.contactOffset = 0.001f;		// Small collider contact offset to facilitate the track sleeping

		if (rightTrackCollider != null)
			rightTrackCollider.contactOffset = 0.001f;

		m_gearMode = 0;
		m_selectedGear = 0;
	}


	/// <summary>
	/// All wheels share the single m_tireFriction instance and none steer; radius and mass are
	/// copied once here.
	/// </summary>
	void ConfigureWheelData (WheelState ws, Wheel wheel, VPWheelCollider wheelCol)
	{
		ws.wheelCol = wheelCol;
		ws.steerable = false;

		wheel.tireFriction = m_tireFriction;
		wheel.radius = wheelCol.radius;
		wheel.mass = wheelCol.mass;
	}



	/// <summary>
	/// A ratio of 1 with Locked type forces both outputs to one speed without changing torque
	/// scale.
	/// </summary>
	Differential NewLockedDifferential ()
	{
		Differential d = new Differential();
		d.settings.gearRatio = 1.0f;
		d.settings.type = Differential.Type.Locked;
		return d;
	}


	/// <summary>
	/// Two locked pairs feed a locked center differential, so all four wheels of a track turn
	/// together. The center differential is the block's single output.
	/// </summary>
	Block BuildTrackBlock (Wheel w0, Wheel w1, Wheel w2, Wheel w3)
	{
		Differential front = NewLockedDifferential();
		Differential rear = NewLockedDifferential();
		Differential center = NewLockedDifferential();

		Block.Connect(w0, 0, front, 0);
		Block.Connect(w1, 0, front, 1);
		Block.Connect(w2, 0, rear, 0);
		Block.Connect(w3, 0, rear, 1);
		Block.Connect(front, 0, center, 0);
		Block.Connect(rear, 0, center, 1);

		return center;
	}


	/// <summary>
	/// Only queues currentCollision; the force is computed later in UpdateTracks.
	/// </summary>
	void OnCollision ()
	{
		m_collisions.Add(currentCollision);
	}


	// UpdateTracks () runs before each dynamics step, so the vertical forces of the track
	// collisions reach the suspension of the wheels before the numerical solver runs

	void UpdateTracks ()
	{
		// Impulse along the vehicle's up axis divided by the fixed timestep gives force. For
		// example, 50 along up over 0.02 s adds 2500. Collisions touching neither track collider
		// are ignored.
		float leftVerticalForce = 0;
		float rightVerticalForce = 0;

		foreach (Collision c in m_collisions) {

			float verticalCollisionForce = Vector3.Dot(c.impulse, transform.up) / Time.fixedDeltaTime;

			if (IsTrackCollider(c, leftTrackCollider)) {
				leftVerticalForce += verticalCollisionForce;
			}
			else if (IsTrackCollider(c, rightTrackCollider)) {
				rightVerticalForce += verticalCollisionForce;
			}
		}

		m_collisions.Clear();

		SetTrackExtraSuspensionForce(leftVerticalForce, 0, 1, 2, 3);
		SetTrackExtraSuspensionForce(rightVerticalForce, 4, 5, 6, 7);
	}


	/// <summary>
	/// Picks the high-friction material when the grounded tracks are settled, otherwise the
	/// frictionless one. If one side has no grounded wheels, only the other side decides. If
	/// neither side is grounded, TrackShouldSleep returns false and the dynamic material is used.
	/// </summary>
	void UpdateTrackColliders ()
	{
		int leftGroundedCount = GetGroundedWheels(0, 1, 2, 3);
		int leftSleepingCount = GetSleepingWheels(0, 1, 2, 3);
		int rightGroundedCount = GetGroundedWheels(4, 5, 6, 7);
		int rightSleepingCount = GetSleepingWheels(4, 5, 6, 7);

		// Apply a different material depending on the wheels contact state

		bool resetTracks = false;

		if (leftGroundedCount == 0) {

			resetTracks = TrackShouldSleep(rightGroundedCount, rightSleepingCount);
		}
		else {

			if (rightGroundedCount == 0)
				resetTracks = TrackShouldSleep(leftGroundedCount, leftSleepingCount);
			else
				resetTracks = TrackShouldSleep(leftGroundedCount, leftSleepingCount) && TrackShouldSleep(rightGroundedCount, rightSleepingCount);
		}

		if (resetTracks) {
			if (leftTrackCollider) leftTrackCollider.material = m_staticTrack;
			if (rightTrackCollider) rightTrackCollider.material = m_staticTrack;
		}
		else {
			if (leftTrackCollider) leftTrackCollider.material = m_dynamicTrack;
			if (rightTrackCollider) rightTrackCollider.material = m_dynamicTrack;
		}
	}


	/// <summary>
	/// Unregisters the callbacks added in OnInitialize and stops both track animations.
	/// </summary>
	protected override void OnFinalize ()
	{
		onRawCollision -= OnCollision;
		onPreDynamicsStep -= UpdateTracks;

		// Reset animations
		SetTrackAnimationSpeed(leftTrackAnimator, 0);
		SetTrackAnimationSpeed(rightTrackAnimator, 0);
	}


	/// <summary>
	/// side is the position cast to int, clamped to 0..1, giving index side*4+axle. For example,
	/// axle 2 with a position value of 3 gives side 1 and index 6, a right track wheel. An axle
	/// outside 0-3 returns -1.
	/// </summary>
	public override int GetWheelIndex (int axle, VehicleBase.WheelPos position = VehicleBase.WheelPos.Default)
	{
		if (axle < 0 || axle > 3)
			return -1;

		int side = (int)position;
		if (side < 0)
			side = 0;
		else if (side >= 2)
			side = 1;

		int i = side * 4 + axle;
		if (i >= 0 && i < wheels.Length)
			return i;

		return -1;
	}


	protected override void DoUpdateBlocks ()
	{
		int[] input = data.Get(Channel.Input);		// Read input user data

		// Read relevant user data

		int ignition = input[Channel.InputIgnition];
		float throttle = Mathf.Clamp01(input[Channel.InputThrottle] / 10000.0f);
		float clutchPedal = Mathf.Clamp01(input[Channel.InputClutch] / 10000.0f);
		float brake = Mathf.Clamp01(input[Channel.InputBrake] / 10000.0f);
		m_parkingBrake = input[Channel.InputHandbrake] / 10000.0f > 0.5f;
		int gearMode = input[Channel.InputGearMode];
		int gearShift = input[Channel.InputGearShift];
		// Zeroing the shift input consumes it, so one press moves one gear rather than repeating
		// every update.
		input[Channel.InputGearShift] = 0;

		// Steering turns the bulldozer thanks to the steering clutches

		float steerInput = input[Channel.InputSteering] / 10000.0f;
		float leftBrake = Mathf.Clamp01(-steerInput);
		float rightBrake = Mathf.Clamp01( steerInput);

		// Engine controls

		m_engine.ignitionInput = ignition;

		m_engine.damping = engineReactionFactor;

		m_engine.autoRpms = true;
		// For example, full throttle with the clutch pedal half pressed gives a target halfway
		// between idleRpm and fastIdleRpm.
		m_engine.targetRpms = Mathf.Lerp(m_engine.settings.idleRpm, fastIdleRpm, throttle * (1.0f - clutchPedal));

		// Gear selection. The parking brake forces the neutral gear.

		int prevGearMode = m_gearMode;
		m_gearbox.automaticGearInput = 0;

		// The parking brake overrides gearMode and discards the selected gear.
		if (m_parkingBrake) {

			m_gearMode = (int)Gearbox.AutomaticGear.N;
			m_selectedGear = 0;
			m_gearbox.manualGearInput = 0;
		}
		else {

			// Select the gear mode

			m_gearMode = Mathf.Clamp(gearMode, (int)Gearbox.AutomaticGear.R, (int)Gearbox.AutomaticGear.D);
			switch ((Gearbox.AutomaticGear)m_gearMode) {

				case Gearbox.AutomaticGear.D:
					// Entering D from neutral with no shift clamps gear 0 up to 1, so D always
					// engages at least first gear.
					m_selectedGear = Mathf.Clamp(m_selectedGear + gearShift, 1, m_gearbox.settings.forwardGearRatios.Length);
					m_gearbox.manualGearInput = m_selectedGear;
					break;
				case Gearbox.AutomaticGear.R:
					// gearShift is subtracted here, so +1 goes deeper into reverse. For example,
					// -1 becomes -2, limited by the number of reverse ratios.
					m_selectedGear = Mathf.Clamp(m_selectedGear - gearShift, -m_gearbox.settings.reverseGearRatios.Length, -1);
					m_gearbox.manualGearInput = m_selectedGear;
					break;
				case Gearbox.AutomaticGear.N:
					m_gearbox.manualGearInput = 0;
					// Staying in N lets shift inputs move across the whole range from the deepest
					// reverse to the top forward gear.
					if (prevGearMode != (int) Gearbox.AutomaticGear.N)
						m_selectedGear = 0;		// Reset the gear when entering N, otherwise continue shifting gears
					else
						m_selectedGear = Mathf.Clamp(m_selectedGear + gearShift, -m_gearbox.settings.reverseGearRatios.Length, m_gearbox.settings.forwardGearRatios.Length);
					break;
			}
		}

		// Update 'differential' and 'clutch' settings (controlled by the Inspector)

		m_differential.settings.gearRatio = finalGearRatio;
		m_differential.settings.powerStiffness = finalAxleStiffness;
		m_differential.settings.coastStiffness = finalAxleStiffness;
		m_leftClutch.inertiaRatio = steeringClutchInertia;
		m_rightClutch.inertiaRatio = steeringClutchInertia;

		// The steering clutches release as the steering input grows on their side.

		m_leftClutch.lockRatio = Mathf.InverseLerp(0.5f, 0.0f, leftBrake);
		m_rightClutch.lockRatio = Mathf.InverseLerp(0.5f, 0.0f, rightBrake);

		// Track braking: full with the parking brake, otherwise from the second half of the steering input.

		float leftBrakeTorque, rightBrakeTorque;

		if (m_parkingBrake) {
			leftBrakeTorque = 1.0f;
			rightBrakeTorque = 1.0f;
		}
		else {
			// Braking starts where the clutch has fully released. For example, leftBrake 0.8 gives
			// 0.6, and leftBrake 0.5 or less gives 0.
			leftBrakeTorque = Mathf.InverseLerp(0.5f, 1.0f, leftBrake);
			rightBrakeTorque = Mathf.InverseLerp(0.5f, 1.0f, rightBrake);
		}

		// The service brake and steering brake do not add; the larger one wins. With the defaults,
		// brake 0 and steering brake 0.6 give 1000 + 10000 × 0.6 = 7000, which is then split over
		// the side's wheels.
		float leftBrakeForce = frictionalDragTorque + maxBrakeTorque * Mathf.Max(brake, leftBrakeTorque);
		float rightBrakeForce = frictionalDragTorque + maxBrakeTorque * Mathf.Max(brake, rightBrakeTorque);
		SetTrackBrakeTorque(leftBrakeForce, 0, 1, 2, 3);
		SetTrackBrakeTorque(rightBrakeForce, 4, 5, 6, 7);

		// Runs after brake torques are set, using the grounded and sleeping state of the wheels.
		UpdateTrackColliders();
	}


	/// <summary>
	/// Booleans are written as 0 or 1 and gear values unscaled. A negative engine load is reported
	/// as -1, and the parking brake reports gear mode P regardless of m_gearMode.
	/// </summary>
	protected override void DoUpdateData ()
	{
		int[] output = data.Get(Channel.Output);	// Output user data

		output[Channel.OutputSpeed] = (int)(speed * 1000);
		output[Channel.OutputRPM] = (int)(m_engine.sensorRpm * 1000);
		output[Channel.OutputStalled] = m_engine.sensorStalled ? 1 : 0;
		output[Channel.OutputWorking] = m_engine.sensorWorking ? 1 : 0;
		output[Channel.OutputStarting] = m_engine.sensorStarting ? 1 : 0;
		output[Channel.OutputRPMLimiter] = m_engine.sensorRpmLimiter ? 1 : 0;
		output[Channel.OutputFlywheelTorque] = (int)(m_engine.sensorFlywheelTorque * 1000);
		output[Channel.OutputPower] = (int)(m_engine.sensorPower * 1000);
		output[Channel.OutputLoad] = m_engine.sensorLoad < 0 ? -1 : (int)(m_engine.sensorLoad * 1000);
		output[Channel.OutputFuelRate] = (int)(m_engine.sensorFuelRate * 1000);
		output[Channel.OutputTorque] = (int)(m_engine.sensorOutputTorque * 1000);
		output[Channel.OutputClutchLock] = (int)(m_engine.sensorClutchLock * 1000);
		output[Channel.OutputGearMode] = m_parkingBrake ? (int)Gearbox.AutomaticGear.P : m_gearMode;
		output[Channel.OutputGearSelected] = m_selectedGear;
		output[Channel.OutputGearShifting] = m_gearbox.sensorSwitchingGears ? 1 : 0;
		output[Channel.OutputGearRPM] = (int)(m_gearbox.sensorOutputRpm * 1000);
	}


	/// <summary>
	/// Left uses wheels 0-3 and right uses wheels 4-7.
	/// </summary>
	protected override void OnUpdate ()
	{
		SetTrackAnimationSpeed(leftTrackAnimator, GetAverageAngularVelocity(0, 1, 2, 3));
		SetTrackAnimationSpeed(rightTrackAnimator, GetAverageAngularVelocity(4, 5, 6, 7));
	}


	/// <summary>
	/// Minimum combine with zero bounciness gives no bounce against any surface. Multiply combine
	/// makes the contact friction the product of this material's friction and the other surface's
	/// friction.
	/// </summary>
	PhysicMaterial CreatePhysicMaterial (string name)
	{
		PhysicMaterial pmat = new PhysicMaterial(name);
		pmat.bounceCombine = PhysicMaterialCombine.Minimum;
		pmat.frictionCombine = PhysicMaterialCombine.Multiply;
		pmat.bounciness = 0.0f;
		return pmat;
	}



	/// <summary>
	/// Only the first contact point is checked, and a collision with no contacts matches neither
	/// side.
	/// </summary>
	bool IsTrackCollider (Collision collision, Collider collider)
	{
		return collision.contactCount > 0 && collider == collision.GetContact(0).thisCollider;
	}


	float GetAverageAngularVelocity (int w0, int w1, int w2, int w3)
	{
		return (wheelState[w0].wheelCol.angularVelocity +
				wheelState[w1].wheelCol.angularVelocity +
				wheelState[w2].wheelCol.angularVelocity +
				wheelState[w3].wheelCol.angularVelocity) / 4;
	}


	int GetGroundedWheels (int w0, int w1, int w2, int w3)
	{
		int count = 0;
		if (wheelState[w0].grounded) count++;
		if (wheelState[w1].grounded) count++;
		if (wheelState[w2].grounded) count++;
		if (wheelState[w3].grounded) count++;
		return count;
	}


	/// <summary>
	/// Counts wheels whose collider reports canSleep; TrackShouldSleep compares this with the
	/// grounded count.
	/// </summary>
	int GetSleepingWheels (int w0, int w1, int w2, int w3)
	{
		int count = 0;
		if (wheelState[w0].wheelCol.canSleep) count++;
		if (wheelState[w1].wheelCol.canSleep) count++;
		if (wheelState[w2].wheelCol.canSleep) count++;
		if (wheelState[w3].wheelCol.canSleep) count++;
		return count;
	}


	/// <summary>
	/// With 1 or 2 wheels grounded, one sleeping wheel is enough; with 3 or 4, two are needed. Zero
	/// or any other count returns false.
	/// </summary>
	bool TrackShouldSleep (int groundedWheels, int sleepingWheels)
	{
		switch (groundedWheels) {
			case 1: return sleepingWheels >= 1;
			case 2: return sleepingWheels >= 1;
			case 3: return sleepingWheels >= 2;
			case 4: return sleepingWheels >= 2;
		}
		return false;
	}


	/// <summary>
	/// The force is split in proportion to compression. For example, compressions 0.1, 0.1, 0.2 and
	/// 0 with force 4000 give 1000, 1000, 2000 and 0. When the total is under 0.001, each wheel
	/// receives the full force undivided.
	/// </summary>
	void SetTrackExtraSuspensionForce (float verticalForce, int w0, int w1, int w2, int w3)
	{
		WheelState ws0 = wheelState[w0];
		WheelState ws1 = wheelState[w1];
		WheelState ws2 = wheelState[w2];
		WheelState ws3 = wheelState[w3];

		float compressionSum = ws0.suspensionCompression + ws1.suspensionCompression + ws2.suspensionCompression + ws3.suspensionCompression;
		if (compressionSum < 0.001f) {
			ws0.wheelCol.runtimeExtraSuspensionForce = verticalForce;
			ws1.wheelCol.runtimeExtraSuspensionForce = verticalForce;
			ws2.wheelCol.runtimeExtraSuspensionForce = verticalForce;
			ws3.wheelCol.runtimeExtraSuspensionForce = verticalForce;
		}
		else {
			ws0.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws0.suspensionCompression / compressionSum);
			ws1.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws1.suspensionCompression / compressionSum);
			ws2.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws2.suspensionCompression / compressionSum);
			ws3.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws3.suspensionCompression / compressionSum);
		}
	}


	/// <summary>
	/// Uses the same compression-weighted split as SetTrackExtraSuspensionForce. With nearly no
	/// compression, each wheel gets the whole torque.
	/// </summary>
	void SetTrackBrakeTorque (float brakeTorque, int w0, int w1, int w2, int w3)
	{
		WheelState ws0 = wheelState[w0];
		WheelState ws1 = wheelState[w1];
		WheelState ws2 = wheelState[w2];
		WheelState ws3 = wheelState[w3];

		Wheel wheel0 = wheels[w0];
		Wheel wheel1 = wheels[w1];
		Wheel wheel2 = wheels[w2];
		Wheel wheel3 = wheels[w3];

		float compressionSum = ws0.suspensionCompression + ws1.suspensionCompression + ws2.suspensionCompression + ws3.suspensionCompression;
		if (compressionSum < 0.001f) {
			wheel0.AddBrakeTorque(brakeTorque);
			wheel1.AddBrakeTorque(brakeTorque);
			wheel2.AddBrakeTorque(brakeTorque);
			wheel3.AddBrakeTorque(brakeTorque);
		}
		else {
			wheel0.AddBrakeTorque(brakeTorque * (ws0.suspensionCompression / compressionSum));
			wheel1.AddBrakeTorque(brakeTorque * (ws1.suspensionCompression / compressionSum));
			wheel2.AddBrakeTorque(brakeTorque * (ws2.suspensionCompression / compressionSum));
			wheel3.AddBrakeTorque(brakeTorque * (ws3.suspensionCompression / compressionSum));
		}
	}


	/// <summary>
	/// Wheel 0's radius converts angular velocity to linear speed for both sides. NaN or no wheels
	/// yields 0, and animators on inactive objects are skipped.
	/// </summary>
	void SetTrackAnimationSpeed (Animator trackAnimator, float speed) {

		if (trackAnimator != null && trackAnimator.gameObject.activeInHierarchy) {
			
			if (wheelCount > 0 && !float.IsNaN(speed)) {
				float radius = wheelState[0].wheelCol.radius;
				speed = (speed * radius) * trackAnimationMultiplier;
			} else {
				speed = 0;
			}
			trackAnimator.SetFloat("Speed", speed);
		}
	}


	/// <summary>
	/// Gives outside code the live gearbox and engine instances or the engine settings; any other
	/// type returns null.
	/// </summary>
	public override object GetInternalObject (System.Type type)
	{
		if (type == typeof(Gearbox)) return m_gearbox;
		if (type == typeof(Engine)) return m_engine;
		if (type == typeof(Engine.Settings)) return engine;

		return null;
	}

}

}		// namespace
