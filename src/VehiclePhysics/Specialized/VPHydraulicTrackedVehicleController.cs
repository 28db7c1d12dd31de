/*
 * Drives a tracked vehicle whose engine powers hydraulic track motors instead of a gearbox. Each
 * side's four wheel colliders feed a tree of three viscous differentials ending in a
 * SynchronousDrive, whose target rpm follows the track input scaled by how much of the demanded
 * hydraulic energy the engine's EnergyProvider delivers. DoUpdateBlocks reads the ignition key and
 * idle demand from the Input channel, which VPHydraulicTrackedVehicleControllerInput writes each
 * fixed step along with the track inputs. It then sets the engine rpm, ramps the track rpms, and
 * applies auto or pedal brakes with matching collider materials. Raw collisions are buffered and
 * turned into extra suspension force on each pre-dynamics step, and DoUpdateData publishes engine
 * sensors as fixed-point integers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using EdyCommonTools;

namespace VehiclePhysics.Specialized { 
	#region Basic Hydraulic Track Vehicle Controller

	public class VPHydraulicTrackedVehicleController : VehicleBase
	{	  
		#region Vehicle Input Properties

		[Header("Engine")]
		public Engine.Settings engine = new Engine.Settings();
		/// <summary>
		/// Engine target rpm at full hydraulics demand; it is also reapplied as the rpm limiter
		/// maximum on every update.
		/// </summary>
		public float fastIdleRpm = 2000;
		/// <summary>
		/// Copied to the energy provider's maxEnergy at initialization and again at the end of
		/// every DoUpdateBlocks.
		/// </summary>
		public float maxHydraulicEnergy = 100000.0f;


		[Header("Tracks")]
		[FormerlySerializedAs("trackRpmDual")]
		public float maxTrackRpm = 50.0f;   // Maximum track rpm (Left or right or both in transmission synchro)
		/// <summary>
		/// Rpm change allowed per second by MoveTowards: at 100 with a 0.02 s step, each step moves
		/// 2 rpm, so going from 0 to 50 rpm takes 25 steps.
		/// </summary>
		public float maxTrackRpmChangeRate = 100; 
		[FormerlySerializedAs("trackTorque")]
		public float trackDriveTorque = 3000.0f;   // Max torque for each sprocket gear end
		public float trackBrakeTorque = 4000.0f;   // Max brake torque for each sprocket gear end
		/// <summary>
		/// Energy demanded per track at full input; the hydraulics output maximum is twice this,
		/// one share per track.
		/// </summary>
		public float trackEnergyConsumption = 1000000; // Just for a visual demo, you can restrict it into the power components of the engine when each track is at max rpm
		/// <summary>
		/// Passed to RegisterOutput only once, during initialization.
		/// </summary>
		public int trackEneryPriority = 1;
		
		[Space(5)]
		public bool autoBrakeOnIdle = false;
		/// <summary>
		/// Compared against the absolute average angularVelocity of each side's four wheel
		/// colliders.
		/// </summary>
		public float autoBrakeRpmThreshold = 1; // Rpm of track considered almost stopped by the synchronous diff speed for auto brake to engage
		/// <summary>
		/// Both delivery-scaled track inputs must be below this to count as idle.
		/// </summary>
		public float autoBrakeInputThreshold = 0.01f; // Idle steering,
		public bool kinematicWhenBraked = false;  // Rigidbody.Idle.Kinematic on auto brake and some threshold set values
		/// <summary>
		/// Checked only while the auto brakes are engaged.
		/// </summary>
		public float kinematicVelocityThreshold = 0.02f; // m/s - only when kinematicWhenBraked is set

		/// <summary>
		/// When set, the collision force is split equally across a track's wheels regardless of
		/// compression.
		/// </summary>
		public bool forceIgnoreCompression = false; // If not suspension travel any change on extra suspension force

		[Space(5)]
		public float trackFriction = 0.85f;
	
		[Range(0.0f,1.0f),Space(5)]
		public float driveReactionFactor = 0.95f;	// Track steer reaction, async (0:wheels all linked, pure spin on both tracks, 1:dual sync drive)
		[Range(0.0f,1.0f)]
		public float trackStiffness = 1.0f;	// Tracks slip steering layout from turn friction 0:no turn friction (pure spin) 1:full longitudinal turn resistance.

		[Range(-1.0f,1.0f),Space(5)]
		public float leftTrackInput = 0.0f;
		[Range(-1.0f,1.0f)]
		public float rightTrackInput = 0.0f;

		[Range(0.0f,1.0f)]
		public float leftBrakeInput = 0.0f;
		[Range(0.0f,1.0f)]		
		public float rightBrakeInput = 0.0f;

		// Boggie setup 2x2 wheels
		// 0 front middle , 1 front rear , 2 rear middle  3 rear front

		// Compatibilkity
		[System.NonSerialized]
		[System.Obsolete("trackRpmSingle is no longer needed and will be removed. Use trackRpm only.")]
		[HideInInspector]
		public float trackRpmSingle = 50.0f;  // Use trackRpmDual
					
		#endregion
		/// <summary>
		/// Scales the Speed value sent to the track animators.
		/// </summary>
		public float trackAnimationMultiplier = 1;
		#region Internal member variables
		
		[Header("Track Vehicle Controller")]
		public VPWheelCollider leftTrack0;
		public VPWheelCollider leftTrack1;
		public VPWheelCollider leftTrack2;
		public VPWheelCollider leftTrack3;
		[Space(5)]
		public VPWheelCollider rightTrack0;
		public VPWheelCollider rightTrack1;
		public VPWheelCollider rightTrack2;
		public VPWheelCollider rightTrack3;
		[Space(5)]
		public Collider leftTrackCollider;
		public Collider rightTrackCollider;
		public Animator leftTrackAnimator;
		public Animator rightTrackAnimator;
		/// <summary>
		/// Becomes wheel 8, hidden and disabled, and exists only to connect the engine into the
		/// block graph.
		/// </summary>
		public VPWheelCollider dummyWheel;
		
		// Tracks drives
  		SynchronousDrive m_leftDrive;
		/// <summary>
		/// Each drive is the root of one side's differential tree and receives that side's ramped
		/// rpm as its target.
		/// </summary>
		SynchronousDrive m_rightDrive;
		/// <summary>
		/// Ramped track rpm state; it persists between updates so MoveTowards can limit the rate of
		/// change.
		/// </summary>
		float m_leftTrackRpm;
		float m_rightTrackRpm;
		/// <summary>
		/// Latched auto brake state, giving hysteresis between engaging and releasing.
		/// </summary>
		bool m_autoBrakesEngaged;

		/// <summary>
		/// One instance is shared by all nine wheels, so changing its peak affects every wheel at
		/// once.
		/// </summary>
		TireFriction m_tireFriction = new TireFriction();

		PhysicMaterial m_staticTrack;
		PhysicMaterial m_dynamicTrack;
		/// <summary>
		/// Shared by all six track differentials, so stiffness changes here reach every one of
		/// them.
		/// </summary>
		Differential.Settings m_trackDiffSettings = new Differential.Settings();  

		Engine m_engine;
		EnergyProvider m_energyProvider;
		EnergyProvider.Output m_tracksHydraulics;

		#endregion 

		/// <summary>
		/// Filled by OnCollision and emptied by UpdateTracks on each pre-dynamics step.
		/// </summary>
		List<Collision> m_collisions = new List<Collision>();

		#region Initialization

		void Awake()
		{
			m_staticTrack = CreatePhysicMaterial("Static Track | " + name);
			// Keeps the zero friction from CreatePhysicMaterial; combined by multiplication, it
			// lets the track slide freely.
			m_dynamicTrack = CreatePhysicMaterial("Dynamic Track | " + name);

			m_staticTrack.staticFriction = trackFriction;
			m_staticTrack.dynamicFriction = trackFriction;
			
		}

		void OnValidate()
		{
			// Keeps these values at least 1 so rpm targets, ramp rates and torques stay positive.
			if (maxTrackRpm < 1) maxTrackRpm = 1;
			if (maxTrackRpmChangeRate < 1) maxTrackRpmChangeRate = 1;
			if (trackDriveTorque < 1) trackDriveTorque = 1;
		}

		protected override void OnInitialize()
		{
			// Eight track wheels plus the dummy engine wheel.
			SetNumberOfWheels(9);

			if (!leftTrack0 || !leftTrack1 || !leftTrack2 || !leftTrack3 || 
			    !rightTrack0 || !rightTrack1 || !rightTrack2 || !rightTrack3)
			{
				DebugLogError("Missing VPWheelCollider");				
				// Returns before the engine, drives and event handlers are created.
				return;
			}

			// Wheel states and colliders

			ConfigureWheelData(wheelState[0], wheels[0], leftTrack0);
			ConfigureWheelData(wheelState[1], wheels[1], leftTrack1);
			ConfigureWheelData(wheelState[2], wheels[2], leftTrack2);
			ConfigureWheelData(wheelState[3], wheels[3], leftTrack3);

			ConfigureWheelData(wheelState[4], wheels[4], rightTrack0);
			ConfigureWheelData(wheelState[5], wheels[5], rightTrack1);
			ConfigureWheelData(wheelState[6], wheels[6], rightTrack2);
			ConfigureWheelData(wheelState[7], wheels[7], rightTrack3);

			ConfigureWheelData(wheelState[8], wheels[8], dummyWheel);            
			dummyWheel.hidden = true;
			dummyWheel.enabled = false; // Avoid unity errors			

			// Override settings
			
			m_engine = new Engine();
			m_engine.settings = engine;

			// Dummy wheel for engine pedal input			
			Block.Connect(wheels[8], m_engine);

			m_energyProvider = new EnergyProvider(m_engine);
			m_energyProvider.maxEnergy = maxHydraulicEnergy;

			m_tracksHydraulics = new EnergyProvider.Output();
			// The hydraulics output competes with any other registered outputs according to this
			// priority.
			m_energyProvider.RegisterOutput(trackEneryPriority, m_tracksHydraulics);

			// The injection limiter caps the engine at fastIdleRpm.
			engine.rpmLimiter = true;
			engine.rpmLimiterMode = Engine.RpmLimiterMode.InjectionLimit;
			engine.rpmLimiterMax = fastIdleRpm;
			

			// Drives
			m_leftDrive = new SynchronousDrive();
			m_rightDrive = new SynchronousDrive();
			
			// Diff settings by code

			m_trackDiffSettings.gearRatio = 1.0f;
			m_trackDiffSettings.type = Differential.Type.Viscous;
			m_trackDiffSettings.powerStiffness = trackStiffness;
 			m_trackDiffSettings.coastStiffness = trackStiffness;  // Discouraged, set it to 1
			m_trackDiffSettings.preload = 0.0f;

			// Both sides share one differential settings object but get separate drive and
			// differential instances.
			SetupTrackTransmission( m_leftDrive,  wheels[0], wheels[1], wheels[2], wheels[3]);
			SetupTrackTransmission( m_rightDrive, wheels[4], wheels[5], wheels[6], wheels[7]);

			// State
			m_leftTrackRpm = 0.0f;
			m_rightTrackRpm = 0.0f;

			// With auto brake enabled, the vehicle starts held by its brakes.
			m_autoBrakesEngaged = autoBrakeOnIdle;
			
			// Tacks friction model
			m_tireFriction.model = TireFriction.Model.Flat; // Flat and not Base to avoid speed cut by traction slip ratio
			// Peak grip equal to trackFriction, reached at 0.5 on the slip axis.
			m_tireFriction.settings.peak.x = 0.5f;
			m_tireFriction.settings.peak.y = trackFriction;

			// Vehicle event handlers
			onRawCollision 		+= OnCollision;
			// UpdateTracks consumes the collisions gathered since the previous step.
			onPreDynamicsStep += UpdateTracks; 
			vehicleSleepCriteria = VehicleSleepCriteria.Relaxed;

			// A small contact offset keeps track contacts close to the actual surface.
			if (leftTrackCollider  != null) leftTrackCollider.contactOffset = 0.001f;
			if (rightTrackCollider != null) rightTrackCollider.contactOffset = 0.001f;

		}


		protected override void OnFinalize()
		{
			// Removes exactly the handlers added in OnInitialize.
			onRawCollision 	  -= OnCollision;
			onPreDynamicsStep -= UpdateTracks; 
		}

		#endregion
		 
		#region Vehicle Update	

		protected override void DoUpdateBlocks()
		{
			// Update hydraulical machines State
			// Gather command from those systems (maybe several of them, pump, brakes)
			
			int[] cmdState = data.Get(Channel.Input);


			// Consume EngineState and inputs to return TransState
			int key = cmdState[9] ; 
			
			// The input component writes idleControlInput×10000, so 5000 gives 0.5; with idleRpm
			// 800 and fastIdleRpm 2000 the target becomes 1400 rpm.
			float hydraulicsDemand = Mathf.Clamp01(cmdState[1]/10000.0f);
			engine.rpmLimiterMax = fastIdleRpm;
			m_engine.ignitionInput = key;
			m_engine.autoRpms = true;
			m_engine.targetRpms = Mathf.Lerp(m_engine.settings.idleRpm, fastIdleRpm, hydraulicsDemand);


			// Demand is assigned after this call, so the ratio below divides whatever delivered
			// now holds by this step's demand.
			m_energyProvider.DoUpdate();
			
			float left = Mathf.Clamp(leftTrackInput, -1, 1);
			float right = Mathf.Clamp(rightTrackInput, -1, 1);


			// Update calculate delivery energy for each subsystem
			
			float inputEnergy = (Mathf.Abs(left) + Mathf.Abs(right));
			m_tracksHydraulics.maximum = trackEnergyConsumption * 2;
			m_tracksHydraulics.demanded = inputEnergy * trackEnergyConsumption;
			m_tracksHydraulics.demanded += hydraulicsDemand*trackEnergyConsumption; // Just for visual demo
			
			// With no demand the ratio is 0, which is harmless because both inputs are then zero.
			// With delivered 0.85e6 against 1.7e6 demanded the ratio is 0.5, so full input targets
			// 25 rpm with maxTrackRpm 50.
			float deliveryRatio = m_tracksHydraulics.demanded > 0 ? m_tracksHydraulics.delivered / m_tracksHydraulics.demanded : 0;
			
			left  *= deliveryRatio;
			right *= deliveryRatio;
			
			// Ramps toward the delivery-scaled target no faster than maxTrackRpmChangeRate per
			// second.
			m_leftTrackRpm  = Mathf.MoveTowards(m_leftTrackRpm,  left * maxTrackRpm, maxTrackRpmChangeRate * Time.deltaTime);
			m_rightTrackRpm = Mathf.MoveTowards(m_rightTrackRpm, right * maxTrackRpm, maxTrackRpmChangeRate * Time.deltaTime);
			
			m_leftDrive.targetRpm = m_leftTrackRpm;
			m_rightDrive.targetRpm = m_rightTrackRpm;
			
			m_leftDrive.maxTorque  = trackDriveTorque;
			m_rightDrive.maxTorque = trackDriveTorque;

			// Brakes vs Sprockets input torque
			if (autoBrakeOnIdle)
			{
				// Uses the delivery-scaled inputs, so an engine that delivers nothing also counts
				// as idle input.
				bool zeroInput = MathUtility.FastAbs(left) < autoBrakeInputThreshold && MathUtility.FastAbs(right) < autoBrakeInputThreshold;

				// Engaging needs both idle input and near-zero track speed, while releasing needs
				// only non-idle input.
				if (!m_autoBrakesEngaged)
				{
					// Close to stop, idle input, no pedal : Engage Auto brakes (100% reaction) 
					bool zeroSpeed = MathUtility.FastAbs(GetAverageAngularVelocity(0,1,2,3))<autoBrakeRpmThreshold && MathUtility.FastAbs(GetAverageAngularVelocity(4,5,6,7))<autoBrakeRpmThreshold;
					if (zeroInput && zeroSpeed)
						m_autoBrakesEngaged = true;	
				}
				else
				{
					// Release auto break
					if (!zeroInput)
						m_autoBrakesEngaged = false;
				}
			}
			else
			{
				m_autoBrakesEngaged = false;
			}

			if (m_autoBrakesEngaged)
			{
				// Full pedal braking
				SetTrackBrakeTorque(trackBrakeTorque, 0,1,2,3);
				SetTrackBrakeTorque(trackBrakeTorque, 4,5,6,7);

				m_staticTrack.staticFriction = trackFriction;
				m_staticTrack.dynamicFriction = trackFriction; 
				
				if (leftTrackCollider) leftTrackCollider.material = m_staticTrack;
				if (rightTrackCollider) rightTrackCollider.material = m_staticTrack;
				
				// Freezes the body once it is nearly still; the else branch clears this as soon as
				// the auto brakes release.
				if (kinematicWhenBraked && cachedRigidbody.velocity.magnitude < kinematicVelocityThreshold)
					cachedRigidbody.isKinematic = true;

			}
			else
			{
				// Brake pedal input with braking far over static friction
				SetTrackBrakeTorque(leftBrakeInput * trackBrakeTorque, 0,1,2,3);
				SetTrackBrakeTorque(rightBrakeInput * trackBrakeTorque, 4,5,6,7);

				// Colliders use the zero-friction dynamic material unless that side's brake pedal
				// is above half.
				if (leftTrackCollider ) leftTrackCollider.material = leftBrakeInput >0.5f ? m_staticTrack : m_dynamicTrack;
				if (rightTrackCollider) rightTrackCollider.material = rightBrakeInput>0.5f ? m_staticTrack : m_dynamicTrack;
			
				if (kinematicWhenBraked)
					cachedRigidbody.isKinematic = false;
			}

			// Update Drive attributes
			m_leftDrive.damping = driveReactionFactor;
			m_rightDrive.damping = driveReactionFactor;

			// Update friction
			m_tireFriction.settings.peak.y = trackFriction;
			m_staticTrack.staticFriction = trackFriction;			
			m_staticTrack.dynamicFriction = trackFriction;

			// Update differential stiffness
			m_trackDiffSettings.powerStiffness = trackStiffness;
			m_trackDiffSettings.coastStiffness = trackStiffness;			


			// Reapplied last, so a changed inspector value takes effect on the next update.
			m_energyProvider.maxEnergy = maxHydraulicEnergy;
		}

		// Update external systems
		protected override void DoUpdateData()
		{			
			// Values are stored as integers scaled by 1000, so 12.345 becomes 12345.
			int[] trsmState = data.Get(Channel.Vehicle);
			
			// Please, in future update state data here to support in multiplayer, telemetry, etc
			trsmState[0] = (int)(speed*1000);
			
			trsmState[1] = (int)(m_engine.sensorRpm*1000);
			trsmState[2] = m_engine.sensorStalled? 1 : 0;
			trsmState[3] = m_engine.sensorWorking? 1 : 0;
			trsmState[4] = m_engine.sensorStarting? 1 : 0;
			trsmState[5] = m_engine.sensorRpmLimiter? 1 : 0;
			trsmState[7] = (int)(m_engine.sensorFlywheelTorque*1000);
			trsmState[8] = (int)(m_engine.sensorPower * 1000);
			// A negative load is reported as -1 rather than scaled.
			trsmState[6] = m_engine.sensorLoad < 0 ? -1 : (int)(m_engine.sensorLoad*1000); // 1 over 1000, -1 incomplette state
			trsmState[9] = (int)(m_engine.sensorFuelRate*1000);

		}

		
		protected override  void OnUpdate()
		{
			// Animation
			float circun = wheelState[0].wheelCol.radius;
			if (leftTrackAnimator != null) 
			{ 
				float speed = GetAverageAngularVelocity(0,1,2,3);
				leftTrackAnimator.SetFloat("Speed", speed*circun*trackAnimationMultiplier);
			}
			if (rightTrackAnimator != null) { 
				float speed = GetAverageAngularVelocity(4,5,6,7);
				rightTrackAnimator.SetFloat("Speed", speed*circun*trackAnimationMultiplier);
			}
		}

		#endregion

		#region Public API

		public override int GetWheelIndex( int axle,  WheelPos position = WheelPos.Default )
		{
			// Only axles 0–3 exist on each side.
			if (axle < 0 || axle > 3) return -1;

			// Negative values map to side 0 and values of 2 or more to side 1; 0 and 1 pass
			// through unchanged. For example, axle 2 with a value of 3 gives 1*4+2 = 6,
			// rightTrack2.
			int side = (int)position;

			if (side < 0) side = 0;    // FrontLeft, RearLeft, Left
			else if (side >= 2) side = 1;    // FrontRight, RearRight, Right

			return side * 4 + axle;
		}

		public override object GetInternalObject(System.Type type)
		{
			// Lets the input component reach the engine and energy provider without access to the
			// private fields.
			if (type == typeof(Engine))
				return m_engine;
			else if (type == typeof(Engine.Settings))
				return this.engine;
			else if (type == typeof(EnergyProvider))
				return m_energyProvider;
			else 
				return null;
		}


		#endregion

		#region Internals

		PhysicMaterial CreatePhysicMaterial(string name)
		{
			PhysicMaterial material = new PhysicMaterial(name);
			// With Multiply, the contact friction is the product of both colliders' values, so a
			// zero-friction track contributes no grip.
			material.bounceCombine = PhysicMaterialCombine.Minimum; 
			material.frictionCombine = PhysicMaterialCombine.Multiply; // Use only that one
			material.bounciness = 0.0f;
			material.staticFriction = 0.0f;
			material.dynamicFriction = 0.0f;
			return material;
		}

		/// <summary>
		/// Every wheel is non-steerable and takes its radius and mass from its collider; turning
		/// comes only from track speed differences.
		/// </summary>
		void ConfigureWheelData(WheelState ws, Wheel wheel, VPWheelCollider wheelCol)
		{
			ws.wheelCol = wheelCol;
			ws.steerable = false;

			// All wheels reference the same m_tireFriction instance.
			wheel.tireFriction = m_tireFriction;
			wheel.radius = wheelCol.radius;
			wheel.mass = wheelCol.mass;
		}

		Differential NewTrackDifferential()
		{
			Differential diff = new Differential();
			diff.settings = m_trackDiffSettings;
			return diff;
		}

		// 0,1 froward wheels drive to diff0 
		// 3,4 rear  wheels drive to diff1  
		// diff0,diff1 -> diffOut
		void SetupTrackTransmission( Block powerTrainOutput, Wheel w0, Wheel w1, Wheel w2, Wheel w3)
		{
			// Builds a balanced binary tree: wheel pairs feed diff0 and diff1, both of which feed
			// diff2, which connects to the drive.
			Differential diff0 = NewTrackDifferential();
			Differential diff1 = NewTrackDifferential();
			Differential diff2 = NewTrackDifferential();

			// diff 0
			Block.Connect(w0, 0, diff0, 0);
			Block.Connect(w1, 0, diff0, 1);
			
			// diff 1
			Block.Connect(w2, 0, diff1, 0);
			Block.Connect(w3, 0, diff1, 1);
			
			// diff 2
			Block.Connect(diff0, 0, diff2, 0);
			Block.Connect(diff1, 0, diff2, 1);
			
			// Out
			Block.Connect(diff2, 0, powerTrainOutput, 0);
		}

		float GetAverageAngularVelocity(int w0, int w1, int w2, int w3)
		{
			// A plain mean of the four colliders' angularVelocity, used for auto brake detection
			// and animation.
			return (wheelState[w0].wheelCol.angularVelocity 	+ 
					wheelState[w1].wheelCol.angularVelocity 	+ 
					wheelState[w2].wheelCol.angularVelocity 	+ 
					wheelState[w3].wheelCol.angularVelocity)/4; // Sum averaged
		}

		// Called as raw collision, capture it 
		void OnCollision()
		{
			// Stores the collision currently being reported so it can be processed later on the
			// pre-dynamics step.
			m_collisions.Add(VehiclePhysics.VehicleBase.currentCollision);
		}

		// Used to apply extra suspension forces
		void UpdateTracks()
		{

			// Might be exclusive with multiple colliders reported

			// Check or every collider reported, does it touches with a track? Which of them? 
			float leftForce = 0;
			float rightForce = 0;

			foreach (Collision collision in m_collisions) 
			{
				// Impulse divided by the fixed step gives force along the vehicle's up axis; an
				// impulse of 200 N·s over 0.02 s gives 10000 N.
				float vertForce = Vector3.Dot(collision.impulse, transform.up) / Time.fixedDeltaTime;

				// A collision counts for at most one track, the left being checked first; contacts
				// that match neither track are ignored.
				if (IsTrackCollider(collision, leftTrackCollider))
				{
					leftForce += vertForce;
				}
				else if (IsTrackCollider(collision, rightTrackCollider)) 
				{
					rightForce += vertForce;
				}
			}
		
			// Clearing here ensures each collision is applied in only one step.
			m_collisions.Clear();

			// When nothing touched a track this step, the sums are 0 and clear any previous extra
			// force.
			SetTrackExtraSuspensionForce(leftForce,  0, 1, 2, 3);
			SetTrackExtraSuspensionForce(rightForce, 4, 5, 6, 7);
		}

		bool IsTrackCollider(Collision collision, Collider collider)
		{
			// Only the first contact's own collider is compared, and collisions with no contacts
			// never match.
			return collision.contactCount > 0 && collider == collision.GetContact(0).thisCollider;
		}


		// Suspension
		void SetTrackExtraSuspensionForce(float verticalForce, int w0, int w1, int w2, int w3)
		{
			WheelState ws0 = wheelState[w0];
			WheelState ws1 = wheelState[w1];
			WheelState ws2 = wheelState[w2];
			WheelState ws3 = wheelState[w3];

			// Weighting by compression puts more force on the loaded wheels; for example, 0.1,
			// 0.1, 0.2 and 0 with 8000 N gives 2000, 2000, 4000 and 0 N.
			float totalCompression = ws0.suspensionCompression + ws1.suspensionCompression + ws2.suspensionCompression + ws3.suspensionCompression;

			// A near-zero total would divide by almost nothing, so the force is split equally into
			// quarters instead.
			if (forceIgnoreCompression || totalCompression < 0.001f)
			{
				ws0.wheelCol.runtimeExtraSuspensionForce = verticalForce/4;
				ws1.wheelCol.runtimeExtraSuspensionForce = verticalForce/4;
				ws2.wheelCol.runtimeExtraSuspensionForce = verticalForce/4;
				ws3.wheelCol.runtimeExtraSuspensionForce = verticalForce/4;
			}
			else
			{
                ws0.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws0.suspensionCompression / totalCompression);
                ws1.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws1.suspensionCompression / totalCompression);
                ws2.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws2.suspensionCompression / totalCompression);
                ws3.wheelCol.runtimeExtraSuspensionForce = verticalForce * (ws3.suspensionCompression / totalCompression);
			}

		}

		// Brakes
		void SetTrackBrakeTorque(float brakeTorque, int w0, int w1, int w2, int w3)
		{
			WheelState ws0 = wheelState[w0];
			WheelState ws1 = wheelState[w1];
			WheelState ws2 = wheelState[w2];
			WheelState ws3 = wheelState[w3];

			Wheel wr0 = wheels[w0];
			Wheel wr1 = wheels[w1];
			Wheel wr2 = wheels[w2];
			Wheel wr3 = wheels[w3];

			float totalCompression = ws0.suspensionCompression + ws1.suspensionCompression + ws2.suspensionCompression + ws3.suspensionCompression;

			// With the track unloaded, each wheel gets the full brakeTorque rather than a quarter
			// of it.
			if (totalCompression<0.001f)
			{
				wr0.AddBrakeTorque(brakeTorque); 
				wr1.AddBrakeTorque(brakeTorque);
				wr2.AddBrakeTorque(brakeTorque);
				wr3.AddBrakeTorque(brakeTorque);
			}
			else
			{
				// Weighted by compression: four equal compressions with 4000 torque give 1000 to
				// each wheel.
				wr0.AddBrakeTorque(brakeTorque * (ws0.suspensionCompression/totalCompression));
				wr1.AddBrakeTorque(brakeTorque * (ws1.suspensionCompression/totalCompression));
				wr2.AddBrakeTorque(brakeTorque * (ws2.suspensionCompression/totalCompression));
				wr3.AddBrakeTorque(brakeTorque * (ws3.suspensionCompression/totalCompression));
			}	
		}

		
		#endregion
	}

	#endregion

	#region Input (and telemetry) system for hydraulic Track vehicles


	/// <summary>
	/// Converts desktop axes into the controller's track inputs and writes the ignition key and
	/// idle demand to the Input channel. It also registers its own test energy output and can add
	/// provider and engine readings to the telemetry text.
	/// </summary>
	public class VPHydraulicTrackedVehicleControllerInput : VehicleBehaviour
	{
		// Basic vehicle comands
		[Header("Engine")]
		[Range(-1.0f,1.0f)]
		public int ignitionKey;
		[Range(0.0f,1.0f)]
		public float idleControlInput;
		
		// Tracks steering scale

		[Header("Tracks")]
		[Range(0.1f,1.0f)]
		public float inputRange = 1.0f;
		
		
		[Header("Test & Debug")]
		public float demandedEnergy = 0.0f;
		public bool showTelemetryData = false;

		VPHydraulicTrackedVehicleController m_vehicle;
		

		EnergyProvider m_energyProvider;
		EnergyProvider.Output m_energyOutput;
		Engine m_engine;

		/// <summary>
		/// Requires the controller on the same vehicle; otherwise the component disables itself.
		/// </summary>
		public override void OnEnableVehicle()
		{
			// Caching external references
			m_vehicle = vehicle.GetComponent<VPHydraulicTrackedVehicleController>();
			if (m_vehicle == null) {
				Debug.LogWarning(name + ": a vehicle based on VPHydraulicTrackedVehicleController is required. Component disabled.");
				enabled = false;
				return;
			}

			m_engine = vehicle.GetInternalObject(typeof(Engine)) as Engine;
			m_energyProvider = vehicle.GetInternalObject(typeof(EnergyProvider)) as EnergyProvider;
			m_energyOutput = new EnergyProvider.Output();

            // Priority -1 adds a test consumer alongside the hydraulics output, with demand set by
            // demandedEnergy.
            m_energyProvider.RegisterOutput(-1, m_energyOutput);
			
        }
		
		public override void FixedUpdateVehicle()
		{
			// Write out the current state, key and idle level (fastIdleRpm replace idle rpm ~),
			int[] state = vehicle.data.Get(Channel.Input);
			// Uses the layout the controller reads: slot 9 holds the key and slot 1 holds idle
			// demand ×10000.
			state[9] = ignitionKey;
			state[1] = (int)(idleControlInput*10000); // Hydraulics Demand

			// Basic, desktop inputs
            float vertical = inputRange* Input.GetAxis("Vertical");
            float horizontal = inputRange* Input.GetAxis("Horizontal");

            // Tank-style mixing: vertical 1 and horizontal 0.5 give left 1.5 and right 0.5, and
            // the controller clamps left to 1.
            m_vehicle.leftTrackInput = vertical + horizontal;
			m_vehicle.rightTrackInput = vertical - horizontal;

			m_energyOutput.demanded = demandedEnergy;
			// With an infinite maximum, only demandedEnergy limits this test output.
			m_energyOutput.maximum = float.PositiveInfinity;
		}


		public override void UpdateAfterFixedUpdate()
		{

			// Appends demanded and delivered test energy, provider sensors and engine torque at
			// the current rpm to the telemetry text.
			if (showTelemetryData)
			{
				VPTelemetry.customData += 
					"\nTest Demanded: " + m_energyOutput.demanded.ToString("0.") + 
					"\nTest Delivered: " + m_energyOutput.delivered.ToString("0.") + 
					"\n\nRpm: " + m_energyProvider.sensorRpm.ToString("0.0") +
					"\nTorque: " + m_energyProvider.sensorTorque.ToString("0.0") +
					"\nkW limit:     " + m_energyProvider.sensorEnergyLimit.ToString("0.") +
					"\nkW demanded:  " + m_energyProvider.sensorDemandedEnergy.ToString("0.") +
					"\nkW delivered: " +m_energyProvider.sensorDeliveredEnergy.ToString("0.") + 
					"\n\nEngine Torque: " + m_engine.CalculateTorque(m_engine.sensorRpm, 1.0f).ToString("0.0") +
					"\nEngine Energy: " + m_energyProvider.sensorEngineEnergy.ToString("0.0") + "\n";
				
			}
        }  
	}


	#endregion
}
