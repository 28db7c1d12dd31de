/*
 * Supplies lean and steering for a two-wheel vehicle in place of its built-in balance aids. Each
 * physics step it steers the front wheel from handlebar input plus lean, applies an upright
 * torque, steers the rear wheel against the lean, then eases LeanInput toward a target built from
 * seat-sensor and inclinometer lean. It stays disabled until SetVehiclePhysics supplies the
 * vehicle.
 */
using UnityEngine;
using VehiclePhysics;
using EdyCommonTools;
using System;
using UnityEngine.Serialization;

namespace VehicleDynamics{
	public class MotorcycleLeanWorkarround : MonoBehaviour, IVehicleReliant, IMotorcycleLean
	{
		[SerializeField]
		private float maxSpeed =  33.333336f; // 120km/h
		public bool doConstraints = true;
		public float threshold = 0.1f;
		public bool doKeepVertical = true;
		public float keepVerticalFactor = 1f;
		public ForceMode mode = ForceMode.VelocityChange;
		public float counterSteerMaxTurn = 0f;
		public float desiredInclination = 0f;
		public float desiredCounterSteerInclination = 0f;
		public float maxSteerBackAngle = 7f;
		public float maxSteerFrontAngleForInclinationHelp = 10f;

		//Hack counter steering
		public float bodyInclinationMultiplier = 0.5f;
		public float headInclinationMultiplier = 0.5f;
		public float headPitchDeadzone = 10f;
		public float inclinationDeadzone = 0.1f;
		public float seatSensorLeanFactor = 1f;
		public float inclinometerLeanFactor = 0f;
        public float angularDrag = 5f;

        public float LeanBasedOnSeatSensors { get; set; }
        public float LeanBasedOnInclinometer { get; set; }
        public float LeanInput { get; set; }
        public float BankAngle { get; private set; }
        public float SpeedNorm { get; private set; }

		public int inputActionId;

		[System.Serializable]
		public class WheelTurn{
			public int index;
			public float maxAngle;
			public float bias;
			public float cachedValue;

			/// <summary>
			/// Feeds 1 minus the speed ratio, capped at 1, through BiasedLerpRaw with bias, scales
			/// by maxAngle and caches the result.
			/// </summary>
			public float GetSteerAngle(float speedNorm){
				speedNorm = Mathf.Min(1, speedNorm);
				float angle = BiasedRatio.BiasedLerpRaw(1 - speedNorm, bias) * maxAngle;
				cachedValue = angle;
				return angle;
			}
		}

		[FormerlySerializedAs("m_HandleBarCurve")]
		public AnimationCurve handlebarCurve;
		[FormerlySerializedAs("m_InclinationCurve")]
		public AnimationCurve inclinationCurve;
		public WheelTurn frontWheel;
		public WheelTurn rearWheel;

		private VPTwoWheelController motorcycle;
		private Rigidbody rb;

		public bool counterSteering;
		private float handlebarSteer;

		private float steerRawValue;
		private float LeanRaw;

		public float MaxSpeed{
			get { return maxSpeed; }
			set { maxSpeed = value; }
		}

		public float SteerInput {
			set{ steerRawValue = value; }
		}

		void Awake ()
		{
			desiredCounterSteerInclination = 0f;
			// Disabled here so FixedUpdate cannot run before SetVehiclePhysics assigns the
			// motorcycle.
			enabled = false;
		}

		public void SetVehicle(Vehicle vehicle)
		{
			SetVehiclePhysics(vehicle.VehicleBase);
		}

		public void SetVehiclePhysics(VehicleBase v)
		{
			motorcycle = (VPTwoWheelController)v;
            rb = motorcycle.cachedRigidbody;
			// The controller's own keep-vertical and equilibrium are switched off, so KeepVertical
			// and the lean logic here supply the balance.
			motorcycle.forceKeepVertical = false;
			motorcycle.equilibriumFactor = 0;
			motorcycle.autoEquilibrium = false;
			rearWheel.index = motorcycle.GetWheelIndex(1, VehicleBase.WheelPos.Default);
			enabled = true;
		}

		public void FixedUpdate ()
		{
			if(!motorcycle.initialized) return;
			
			// Front steering runs before ProcessLean, so it uses the LeanInput left from the
			// previous step.
			UpdateFrontWheel();
			KeepVertical();
			var relativeVelocity = motorcycle.speed;
            SpeedNorm = relativeVelocity / maxSpeed;
            UpdateRearWheel();
			UpdateConstraints();
			ProcessLean();
			UpdateAngularDrag();
			// The rate is per second: with factors 0 and 1 and a 0.02 s step, LeanInput moves 0.02
			// per step and needs about 13 steps to go from 0 to 0.25.
			LeanInput = Mathf.MoveTowards(LeanInput, desiredInclination, Time.deltaTime * (inclinometerLeanFactor + seatSensorLeanFactor));
		}

		private void KeepVertical()
		{
			BankAngle = QuaternionUtils.GetRoll(motorcycle.cachedTransform.localRotation);

			// Torque about the local forward axis, proportional to the bank angle and opposite in
			// sign, pushes the body upright.
			if(doKeepVertical)
			rb.AddRelativeTorque(-keepVerticalFactor*BankAngle*Vector3.forward, mode);

		}

		private void UpdateConstraints ()
		{
			if (!doConstraints) return;
			// Rotation about Z is frozen while the lean exceeds threshold and freed otherwise.
			if (Mathf.Abs(LeanInput) > threshold)
			{
				rb.constraints = RigidbodyConstraints.FreezeRotationZ;
			}
			else
			{
				rb.constraints = RigidbodyConstraints.None;
			}
		}

		private void ProcessLean()
		{
			LeanRaw = LeanBasedOnInclinometer * inclinometerLeanFactor + LeanBasedOnSeatSensors * seatSensorLeanFactor;
			desiredInclination = FilteredLean(LeanRaw) * bodyInclinationMultiplier;
		}

		private void UpdateAngularDrag()
		{
			rb.angularDrag = angularDrag;
		}

		private void UpdateFrontWheel()
		{
			float relativeVelocity = motorcycle.speed;

			float steer;
			// Handlebar input passes when the curve is positive at this speed; a zero or negative
			// curve value is applied only with counterSteering on.
			if(counterSteering || handlebarCurve.Evaluate(relativeVelocity / maxSpeed) > 0){
				steer = steerRawValue * handlebarCurve.Evaluate(relativeVelocity / maxSpeed);
			}else
				steer = 0;

			// Lean help in degrees divided by maxSteerAngle gives a steer fraction: lean 0.25, 10
			// degrees, curve 1 and a 40 degree maximum give 0.0625.
			float steerByPitch = LeanInput  * maxSteerFrontAngleForInclinationHelp * inclinationCurve.Evaluate(relativeVelocity/maxSpeed)/motorcycle.maxSteerAngle;

			steer += steerByPitch;

			SetData(Channel.Input, InputData.Steer, steer);
		}

		void SetData (int channel, int id, float value){
			motorcycle.data.Set(channel, id, Utils.Float2ODBII(value, 10000));
		}

		private void UpdateRearWheel()
		{
			VehicleBase.WheelState rearWheelState = motorcycle.wheelState[rearWheel.index];

			float relativeVelocity = motorcycle.speed;

			// The rear wheel steers against the lean: lean 0.25 with curve 1 gives -1.75 degrees.
			rearWheelState.steerAngle = -LeanInput * maxSteerBackAngle * inclinationCurve.Evaluate(relativeVelocity/MaxSpeed);
		}

		private float FilteredLean (float _leanRaw)
		{
			// Inputs within plus or minus inclinationDeadzone give 0; larger ones go to
			// MathUtils.Scale with the deadzone edge and 0.5 as bounds.
			if(_leanRaw > inclinationDeadzone)
				return MathUtils.Scale(_leanRaw, inclinationDeadzone, 0.5f, 0f, 0.5f);
			else if(_leanRaw < -inclinationDeadzone)
				return MathUtils.Scale(_leanRaw, -inclinationDeadzone, -0.5f, 0f, -0.5f);
			else
				return 0;
		}
	}
}
