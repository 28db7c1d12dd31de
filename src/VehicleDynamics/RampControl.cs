/*
 * Drives a vehicle ramp between retracted and extended. Extend and Retract set the input, and each
 * Update filters that input for collision and blocking, then steps inputControl. The RawValue of
 * inputControl is mapped through the position and rotation curves onto the ramp transform. The
 * vehicle brakes are blocked while the ramp is out, and the status flags and MainState are
 * refreshed last. Because the flags are refreshed last, the filtering uses the previous frame's
 * collision and extension. Nothing runs until SetVehicle has found the RampCollider and the
 * brakes.
 */
namespace VehicleDynamics {
	using UnityEngine;
	using System;

	public partial class RampControl : MonoBehaviour, IRampControl, IVehicleReliant {
		public enum State {
			Retracted,
			Extending,
			Extended,
			Retracting,
			Inconsistent
		}

		[SerializeField] [Range(0.5f, 1)] private float extendedThreshold = 0.95f;
		[SerializeField] [Range(0, 0.5f)] private float blockBrakeThreshold = 0.1f;

		private Transform rampTransform;
		[Range(-1f, 1f)] public float input;
		[SerializeField] public InputControl inputControl;
		[SerializeField] public CurveControl position;
		[SerializeField] public CurveControl rotation;

		private RampCollider rampCollider;
		private IVehicleBrakes brakes;
		private bool brakesBlocked;

		private bool initialized = false;

		public State MainState { get; private set; }

		public float Position { get; private set; }

		public bool IsFullyRetracted { get; private set; }
		public bool IsFullyExtended { get; private set; }
		public bool IsBlocked { get; private set; }
		public bool IsColliding { get; private set; }
		public bool IsMoving { get; private set; }
		public bool IsRetracting { get; private set; }
		public bool IsExtending { get; private set; }

		public event Action OnRetractingFailed;

		public bool IsRetractingFailed { get; private set; }

		public Vector3 LocalPosition { get; private set; }
		public Quaternion LocalRotation { get; private set; }

		public void SetVehicle(Vehicle vehicle) {
			rampCollider = vehicle.VehicleBase.GetComponentInChildren<RampCollider>(true);
			rampCollider.Reset();
			rampTransform = rampCollider.RampTransform;
			inputControl.Init();
			// The starting pose is the reference; every later pose is computed as an offset from
			// it.
			firstLocalPos = rampTransform.localPosition;
			firstLocalRot = rampTransform.localRotation;
			IsBlocked = false;
			IsColliding = false;
			brakes = vehicle.GetInteriorComponent<IVehicleBrakes>();
			initialized = true;
		}

		public void Extend() {
			input = 1;
		}

		public void Retract() {
			input = -1;
		}

		private void Update() {
			if(!initialized) return;
			UpdateInput();
			UpdatePosition();
			UpdateRotation();
			UpdateBrakesBlock();
			UpdateValues();
		}

		void UpdateInput() {
			var finalInput = input;
			// Colliding while fully extended allows only retraction; colliding anywhere else
			// forces a retract, and the input stays at -1 afterwards.
			if (IsColliding) {
				if (IsFullyExtended) {
					finalInput = Mathf.Min(input, 0);
				}
				else {
					Retract();
					finalInput = input;
				}
			}
			else if(IsBlocked) {
				// A retract request while blocked fires OnRetractingFailed once and is then cut to
				// zero. IsRetractingFailed is set only when a listener exists.
				if (input < 0 && OnRetractingFailed != null) {
					OnRetractingFailed();
					IsRetractingFailed = true;
				}
				input = Mathf.Max(input, 0);
				finalInput = input;
			}
			inputControl.Update(finalInput, Time.deltaTime);
		}

		void UpdatePosition() {
			position.Update(inputControl.RawValue);
			// Slides along the reference pose's forward axis by the position curve; the rotation
			// curve then tilts the ramp about its local x axis in degrees.
			rampTransform.localPosition = firstLocalRot*Vector3.forward * position.RawValue + firstLocalPos;
		}

		void UpdateRotation() {
			rotation.Update(inputControl.RawValue);
			rampTransform.localRotation = firstLocalRot*Quaternion.AngleAxis(rotation.RawValue, Vector3.right);
		}

		private void UpdateBrakesBlock() {
			// brakesBlocked makes Block and Unblock fire once per crossing of blockBrakeThreshold.
			// Position here is still last frame's value.
			if (Position < blockBrakeThreshold && brakesBlocked) {
				brakes.Unblock(this);
				brakesBlocked = false;
			}
			else if (Position >= blockBrakeThreshold && !brakesBlocked) {
				brakes.Block(this);
				brakesBlocked = true;
			}
		}

		void UpdateValues() {
			Position = inputControl.RawValue;
			IsFullyRetracted = Mathf.Approximately(Position, 0);
			IsFullyExtended = Position >= extendedThreshold;
			IsRetracting = inputControl.Delta < 0;
			IsExtending = inputControl.Delta > 0;
			IsMoving = IsRetracting || IsExtending;
			LocalPosition = rampTransform.localPosition;
			LocalRotation = rampTransform.localRotation;
			IsColliding = rampCollider.IsColliding;
			UpdateState();
		}
		
		/// <summary>
		/// Motion takes precedence over rest. With a threshold of 0.95, a ramp resting at 0.5
		/// reports Inconsistent.
		/// </summary>
		void UpdateState() {
			if (IsExtending) {
				MainState = State.Extending;
			}
			else if (IsRetracting) {
				MainState = State.Retracting;
			}
			else if(IsFullyRetracted) {
				MainState = State.Retracted;
			}
			else if (IsFullyExtended) {
				MainState = State.Extended;
			}
			else {
				MainState = State.Inconsistent;
			}
		}

		public void Block() {
			IsBlocked = true;
		}

		public void Unblock() {
			IsBlocked = false;
			IsRetractingFailed = false;
		}

		public void ForceUnblock() {
			IsBlocked = false;
			brakesBlocked = false;
			// Also clears brakesBlocked, so the next UpdateBrakesBlock blocks the brakes again if
			// Position is still at or above blockBrakeThreshold.
			brakes.ForceUnblock();
			IsRetractingFailed = false;
		}

		public void ResetInputControl() {
			inputControl.ResetValues();
			input = 0;
		}
		
		/// <summary>
		/// Unity calls Reset when the component is added or reset in the editor; this fills in any
		/// missing curve or input object.
		/// </summary>
		void Reset() {
			if (position == null) {
				position = new CurveControl();
				position.Reset();
			}
			if (rotation == null) {
				rotation = new CurveControl();
				rotation.Reset();
			}
			if (inputControl == null) {
				inputControl = new InputControl();
				inputControl.Reset();
			}
		}
	}
}
