/*
 * Inspector-driven harness for a SnowPlow on the same GameObject. Each Update pushes the public
 * input fields into the plow and its salt spreader: lift, the two blade joysticks, salt on/off and
 * rate, and snow height. It then copies their outputs into the Debug fields, and each BladeDebug
 * mirrors its blade the same way. The plow and the spreader are fetched in Awake, and the blades
 * are bound in Start. Context menu entries trigger a hydraulic failure or toggle floating mode.
 */
using System;
using UnityEngine;

namespace VehicleDynamics {

	public partial class SnowInputController : MonoBehaviour {
		public float snowHeight;
		[Range(-1, 1)] public float liftInput;
		[Range(-1, 1)] public float leftJostick;
		[Range(-1, 1)] public float rightJostick;
		public bool saltSpreadOn;
		[Range(0, 1)] public float saltSpreadInput;

		private ISnowPlow    snowPlow;
		private ISaltSpreader saltSpreader;

		[Header("Debug")] public float saltSpreadRate;
		public float saltSpreadAccumulated;
		public float lift;
		public float liftSpeed;
		public float liftPercentage;
		public float liftRange;
		public float liftFromMinimum;
		public bool  isInFloatingMode;
		public BladeDebug leftBlade;
		public BladeDebug rightBlade;

		[Serializable]
		public partial class BladeDebug {
			private IBlade blade;
			public float turnInput;
			public float turn;
			public float affectedHeight;
			public float affectedArea;
			public float removingRate;
			public float snowRemovedAccumulated;
			public float throwingDistance;
			public float turnPercentage;
			public float range;
			public float turnFromMinimun;

			public void SetBlade(IBlade blade) {
				this.blade = blade;
			}

			/// <summary>
			/// Copies each blade value into a serialized field so the inspector shows it; SetBlade
			/// must have run first.
			/// </summary>
			public void Update() {
				turnInput           = blade.TurnInput;
				turn                = blade.Turn;
				affectedHeight      = blade.AffectedHeight;
				affectedArea        = blade.AffectedArea;
				removingRate        = blade.RemovingRate;
				snowRemovedAccumulated = blade.SnowRemovedAccumulated;
				throwingDistance    = blade.ThrowingDistance;
				turnPercentage      = blade.TurnPercentage;
				range               = blade.Range;
				turnFromMinimun     = blade.TurnFromMinimum;
				position            = blade.LimitPosition;
			}
		}

		private void Awake() {
			// The spreader is read from the plow once, so a later change to SnowPlow.SaltSpreader
			// is not seen here.
			snowPlow      = GetComponent<SnowPlow>();
			saltSpreader  = snowPlow.SaltSpreader;
		}

		private void Start() {
			leftBlade.SetBlade(snowPlow.LeftBlade);
			rightBlade.SetBlade(snowPlow.RightBlade);

		}

		private void Update() {
			// Values are read back only after this frame's inputs have been set.
			SetInput();
			GetValues();
			leftBlade.Update();
			rightBlade.Update();
		}

		private void SetInput() {
			snowPlow.SetLiftInput(liftInput);
			saltSpreader.SetOn(saltSpreadOn);
			saltSpreader.SetSaltSpreaderInput(saltSpreadInput);
			snowPlow.SetTurnInput(leftJostick, rightJostick);
			snowPlow.SetSnowHeight(snowHeight);
		}

		private void GetValues() {
			saltSpreadRate        = saltSpreader.SpreadRate;
			saltSpreadAccumulated = saltSpreader.SpreadAccumulated;
			lift                  = snowPlow.Lift;
			liftSpeed             = snowPlow.LiftSpeed;
			liftPercentage        = snowPlow.LiftPercentage;
			liftRange             = snowPlow.Range;
			liftFromMinimum       = snowPlow.LiftFromMinimum;
			isInFloatingMode      = snowPlow.IsInFloatingMode;
		}

		[ContextMenu("Hydraulic Failure")]
		private void HydaulicFailure() {
			snowPlow.SetHydraulicFailure(true);
		}

		[ContextMenu("Toggle Floating Mode")]
		private void FloatingMode() {
			// Toggles from the plow's current state, not from the isInFloatingMode debug field.
			snowPlow.SetFloatingMode(!snowPlow.IsInFloatingMode);
		}
	}
}
