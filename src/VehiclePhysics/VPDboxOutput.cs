/*
 * Streams vehicle state to a D-Box motion device through the DBoxWrapper calls. Enabling the
 * component initializes and opens the device, and any failure disables the component. Enabling the
 * vehicle builds the config from the engine specs, the four corner wheels and the actor position,
 * hooks the impact event, then calls SetConfig and Start. Each fixed step reports engine
 * start/stop changes, fills the telemetry from the extended data channel and the rigidbody, and
 * sends it. Impacts become bangs, and disabling the vehicle unhooks the event and stops output.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using EdyCommonTools;


namespace VehiclePhysics
{
	public partial class VPDboxOutput : VehicleBehaviour
	{
		/// <summary>
		/// appKey goes to DBoxWrapper.Initialize, and vehicleName is copied into the config's
		/// VehicleTypeName on each vehicle enable.
		/// </summary>
		public string appKey;
		public string vehicleName;

		[Space(5)]
		public Transform actorLocation;

		/// <summary>
		/// These bound the linear ramp that ImpactHandler uses to turn the localImpactVelocity
		/// magnitude into a 0–1 bang intensity.
		/// </summary>
		public float impactMinSpeed = 3.0f;
		public float impactMaxSpeed = 41.0f;


		public override void OnEnableComponent()
		{
			try
			{
				// The log is cleared first, so the text read in the catch block relates to this
				// attempt.
				DBoxWrapper.ClearLog();

				if (!DBoxWrapper.Initialize(appKey))
					throw new Exception("D-Box initialization failed with error " + DBoxWrapper.GetLastResult());

				if (!DBoxWrapper.Open())
					throw new Exception("D-Box device could not be opened. Error " + DBoxWrapper.GetLastResult());
			}
			catch (Exception e)
			{
				string log = "";
				// This read has its own try block, so a failing GetLog still lets the original
				// error message be logged.
				try { log = Marshal.PtrToStringAnsi(DBoxWrapper.GetLog()); } catch (Exception) { }
				DebugLogWarning("DBoxWrapper.dll not found or couldn't be loaded." +
								"\nError: " + e.Message + "\n" + log);
				// The component disables itself here, so no vehicle callbacks run against a device
				// that failed to open.
				enabled = false;
			}

		}

		public override void OnDisableComponent()
		{
			try
			{
				// All exceptions are swallowed, so disabling never throws even when the wrapper
				// could not be loaded.
				DBoxWrapper.Terminate();
			}
			catch (Exception) { }
		}

		public override void OnEnableVehicle()
		{
			// Game configuration

			m_config = new RACECONFIG();
			m_telemetry = new RACETELEMETRY();

			{
				Engine.EngineSpecs es = new Engine.EngineSpecs();
				// With no Engine, es keeps its constructed values, and the config engine fields
				// take those defaults.
				Engine engine = vehicle.GetInternalObject(typeof(Engine)) as Engine;
				if (engine != null)
					engine.GetEngineSpecifications(ref es);

				m_config.EngineMaxRpm = (int)es.limitRpm;
				m_config.EngineRedRpm = (int)es.maxPowerRpm;
				m_config.EngineIdleRpm = (int)es.idleRpm;
				m_config.EngineMaxPower = es.maxPowerInKw * 1000.0f;
				m_config.EngineMaxTorque = es.maxTorqueAtPeak;
				// This flag is reset on each enable, so wheel references from an earlier vehicle
				// setup are never reused unless all four wheels are found again.
				m_hasWheels = false;
			}


			// Find wheel states

			m_wheelFLid = vehicle.GetWheelIndex(0, VehicleBase.WheelPos.Default);
			m_wheelFRid = vehicle.GetWheelIndex(0, VehicleBase.WheelPos.Right);
			// Axle 0 is used as the front axle and the last axle as the rear one. A count of zero
			// clamps to axle 0, so the rear lookups then repeat the front ones.
			int backAxle = vehicle.GetAxleCount() - 1;
			if (backAxle < 0) backAxle = 0;
			m_wheelRLid = vehicle.GetWheelIndex(backAxle, VehicleBase.WheelPos.Default);
			m_wheelRRid = vehicle.GetWheelIndex(backAxle, VehicleBase.WheelPos.Right);

			// A negative index means a wheel was not found. If any of the four is missing, the
			// suspension config and the wheel telemetry are left as constructed.
			if (m_wheelFLid >= 0 && m_wheelFRid >= 0 && m_wheelRLid >= 0 && m_wheelRRid >= 0)
			{
				m_wheelFL = vehicle.wheelState[m_wheelFLid];
				m_wheelFR = vehicle.wheelState[m_wheelFRid];
				m_wheelRL = vehicle.wheelState[m_wheelRLid];
				m_wheelRR = vehicle.wheelState[m_wheelRRid];
				m_hasWheels = true;
			}

			if (m_hasWheels)
			{
				m_config.SuspensionMaxTravel_FrontLeft = m_wheelFL.wheelCol.suspensionDistance;
				m_config.SuspensionMaxTravel_FrontRight = m_wheelFR.wheelCol.suspensionDistance;
				m_config.SuspensionMaxTravel_BackLeft = m_wheelRL.wheelCol.suspensionDistance;
				m_config.SuspensionMaxTravel_BackRight = m_wheelRR.wheelCol.suspensionDistance;
			}


			// Actor location

			if (actorLocation != null)
			{
				// Unity's centerOfMass is in local space, so subtracting it gives the actor offset
				// from the centre of mass along the vehicle's local axes.
				Vector3 actorPos = vehicle.cachedTransform.InverseTransformPoint(actorLocation.position) -
									vehicle.cachedRigidbody.centerOfMass;

				m_config.ActorPosition_X = actorPos.x;
				m_config.ActorPosition_Y = actorPos.y;
				m_config.ActorPosition_Z = actorPos.z;
			}
			else
			{
				m_config.ActorPosition_X = 0.0f;
				m_config.ActorPosition_Y = 0.0f;
				m_config.ActorPosition_Z = 0.0f;
			}


			// Vehicle type name

			m_config.VehicleTypeName = vehicleName;


			// Impact event

			vehicle.onImpact += ImpactHandler;


			// Initialize et al.

			m_engineStarted = false;
			// This seeds the previous angular velocity, so the first fixed step's angular
			// acceleration is not a jump from zero.
			m_lastAngularVelocity = vehicle.cachedRigidbody.angularVelocity;

			// The config is sent before Start, so the device starts with this vehicle's engine,
			// suspension and actor data.
			DBoxWrapper.SetConfig(ref m_config);
			DBoxWrapper.Start();
		}

		public override void OnDisableVehicle()
		{
			// Halt output

			vehicle.onImpact -= ImpactHandler;
			// EngineStop is sent whatever m_engineStarted holds, and the next vehicle enable
			// resets that flag to false to match.
			DBoxWrapper.EngineStop();
			DBoxWrapper.Stop();
		}


		public override void FixedUpdateVehicle()
		{
			// Data from the Data componenent with Extended data point group enabled
			int[] edata = vehicle.data.Get(Channel.Extended);

			bool starterOn = edata[Extended.Starter] != 0;

			// Hack to signal that the engine has been started.
			// Rpm has to be larger than half of idle rpm.
			bool engineStarted = starterOn || edata[Extended.EngRpm] / 1000.0f > m_config.EngineIdleRpm * 0.5f;
			// Only changes are reported here; the starter channel counts as started while held.
			if (engineStarted != m_engineStarted)
			{
				if (engineStarted)
					DBoxWrapper.EngineStart();
				else
					DBoxWrapper.EngineStop();

				m_engineStarted = engineStarted;
			}


			// Telemetry data

			// Engine
			m_telemetry.EngineRpm = (int)(edata[Extended.EngRpm] / 1000.0f);
			// Power is passed through unscaled, while rpm and torque are divided by 1000.
			m_telemetry.EnginePower = edata[Extended.EngPwr];
			m_telemetry.EngineTorque = edata[Extended.EngTrq] / 1000.0f;

			// Transmission
			m_telemetry.TransmissionGear = edata[Extended.Gear];
			m_telemetry.TransmissionRpm = (int)(edata[Extended.TransRpm] / 1000.0f);

			// Wheels
			if (m_hasWheels)
			{
				// Normalized load
				m_telemetry.TireNormalizedLoad_FrontLeft = m_wheelFL.normalizedLoad;
				m_telemetry.TireNormalizedLoad_FrontRight = m_wheelFR.normalizedLoad;
				m_telemetry.TireNormalizedLoad_BackLeft = m_wheelRL.normalizedLoad;
				m_telemetry.TireNormalizedLoad_BackRight = m_wheelRR.normalizedLoad;

				// Slip ratio
				m_telemetry.TireSlipRatio_FrontLeft = SlipRatio(m_wheelFL.tireSlip.y, vehicle.GetWheelPeakSlip(m_wheelFLid).y);
				m_telemetry.TireSlipRatio_FrontRight = SlipRatio(m_wheelFR.tireSlip.y, vehicle.GetWheelPeakSlip(m_wheelFRid).y);
				m_telemetry.TireSlipRatio_BackLeft = SlipRatio(m_wheelRL.tireSlip.y, vehicle.GetWheelPeakSlip(m_wheelRLid).y);
				m_telemetry.TireSlipRatio_BackRight = SlipRatio(m_wheelRR.tireSlip.y, vehicle.GetWheelPeakSlip(m_wheelRRid).y);

				// Slip angle
				m_telemetry.TireSlipAngleRadians_FrontLeft = SlipAngle(m_wheelFL.localWheelVelocity);
				m_telemetry.TireSlipAngleRadians_FrontRight = SlipAngle(m_wheelFR.localWheelVelocity);
				m_telemetry.TireSlipAngleRadians_BackLeft = SlipAngle(m_wheelRL.localWheelVelocity);
				m_telemetry.TireSlipAngleRadians_BackRight = SlipAngle(m_wheelRR.localWheelVelocity);

				// Slip velocity
				m_telemetry.TireSlipVelocity_FrontLeft = -m_wheelFL.tireSlip.y;
				m_telemetry.TireSlipVelocity_FrontRight = -m_wheelFR.tireSlip.y;
				m_telemetry.TireSlipVelocity_BackLeft = -m_wheelRL.tireSlip.y;
				m_telemetry.TireSlipVelocity_BackRight = -m_wheelRR.tireSlip.y;

				// Suspension travel
				m_telemetry.SuspensionTravel_FrontLeft = m_wheelFL.contactDepth;
				m_telemetry.SuspensionTravel_FrontRight = m_wheelFR.contactDepth;
				m_telemetry.SuspensionTravel_BackLeft = m_wheelRL.contactDepth;
				m_telemetry.SuspensionTravel_BackRight = m_wheelRR.contactDepth;
			}

			// Acceleration
			Vector3 acc = vehicle.localAcceleration;
			m_telemetry.Acceleration_X = acc.x;
			m_telemetry.Acceleration_Y = acc.y;
			m_telemetry.Acceleration_Z = acc.z;


			// Velocity
			Vector3 vel = vehicle.cachedTransform.InverseTransformDirection(vehicle.cachedRigidbody.velocity);
			m_telemetry.Velocity_X = vel.x;
			m_telemetry.Velocity_Y = vel.y;
			m_telemetry.Velocity_Z = vel.z;


			// Angular velocity
			Vector3 velAng = vehicle.cachedRigidbody.angularVelocity;
			m_telemetry.AngularVelocity_X = velAng.x;
			m_telemetry.AngularVelocity_Y = velAng.y;
			m_telemetry.AngularVelocity_Z = velAng.z;


			// Angular acceleration
			Vector3 accAng = (velAng - m_lastAngularVelocity) / Time.deltaTime;
			m_lastAngularVelocity = velAng;

			m_telemetry.AngularAcceleration_X = accAng.x;
			m_telemetry.AngularAcceleration_Y = accAng.y;
			m_telemetry.AngularAcceleration_Z = accAng.z;


			// Body rotation
			Vector3 bodyAngles = vehicle.cachedTransform.eulerAngles;

			// Yaw keeps Unity's 0–360 degree range, while pitch and roll pass through
			// MathUtility.ClampAngle before the conversion to radians.
			m_telemetry.YawRadians = bodyAngles.y * Mathf.Deg2Rad;
			m_telemetry.PitchRadians = MathUtility.ClampAngle(bodyAngles.x) * Mathf.Deg2Rad;
			m_telemetry.RollRadians = MathUtility.ClampAngle(bodyAngles.z) * Mathf.Deg2Rad;

			// Dispatch
			DBoxWrapper.SendTelemetry(ref m_telemetry);
		}



		// Internal variables

		RACECONFIG m_config;
		RACETELEMETRY m_telemetry;

		bool m_hasWheels = false;
		bool m_engineStarted = false;

		int m_wheelFLid;
		int m_wheelFRid;
		int m_wheelRLid;
		int m_wheelRRid;
		VehicleBase.WheelState m_wheelFL;
		VehicleBase.WheelState m_wheelFR;
		VehicleBase.WheelState m_wheelRL;
		VehicleBase.WheelState m_wheelRR;
		

		void ImpactHandler()
		{
			// Below impactMinSpeed intensity is 0 and no bang is sent; above impactMaxSpeed it is capped
			// at 1. With 3 and 41, a 22 m/s impact gives 0.5.
			float intensity = Mathf.InverseLerp(impactMinSpeed, impactMaxSpeed, vehicle.localImpactVelocity.magnitude);
			if (intensity > 0.0f)
			{
				// The angle points opposite to the impact velocity and is measured from local
				// forward (z) toward x. For example, a velocity of (0, 0, -5) gives Atan2(0, 5) =
				// 0.
				float angle = Mathf.Atan2(-vehicle.localImpactVelocity.x, -vehicle.localImpactVelocity.z);
				DBoxWrapper.Bang(intensity, angle);
			}
		}
		


		/// <summary>
		/// The longitudinal slip is negated and scaled by the wheel's peak slip. For example, a
		/// slip of -0.1 with a peak of 0.2 gives 0.5.
		/// </summary>
		static float SlipRatio(float slip, float peakSlip)
		{
			// "Slip ratio range from 0 to -1 for acceleration and 0 to 1 for braking".
			return -slip / peakSlip;
		}

		static float SlipAngle(Vector2 slip)
		{
			// Slip angle is 0 when slip is zero
			if (slip.sqrMagnitude > 1.0000001e-6f)
				return Mathf.Atan2(slip.x, slip.y);
			else
				return 0.0f;
		}
	}
}
