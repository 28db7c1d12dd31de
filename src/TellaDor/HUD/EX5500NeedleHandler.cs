/*
 * Drives four gauge needles (coolant temperature, oil pressure, oil temperature and hydraulic
 * pressure) toward targets chosen from ignition state and breakdown flags. Each move is a
 * coroutine that eases a pivot's z rotation toward a target it reads again on every frame, so
 * values and flags that change later are picked up while it runs. Starting a move for a pivot
 * stops the routine already on it. FillRate changes re-target the needles by key state, and
 * Breakdown writes set the failure flags and move the affected needle at once.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using VehicleDynamics.Breakdown;
namespace TellaDor.HUD
{
	public class EX5500NeedleHandler : MSPIndicatorsHandler
	{
		private HDES_EX5500_Needles _descIndicators;
		/// <summary>
		/// Every routine started by RegisterNeedle or MoveNeedleToValue is added here so
		/// StopNeedleCoroutines can stop them all.
		/// </summary>
		private List<IEnumerator> NeedleCoroutines = new List<IEnumerator>();

		/// <summary>
		/// The routine currently driving each pivot, so a new routine for that pivot replaces it.
		/// </summary>
		private Dictionary<Transform, IEnumerator> _needleRoutines = new Dictionary<Transform, IEnumerator>();
		
		/// <summary>
		/// Scales the per-frame easing factor together with Time.deltaTime and each gauge's speed.
		/// </summary>
		private float _needleVelocity = 1.5f;
		private float _coolLiqNeedleSpeed;
		private float _oilPressureNeedleSpeed;
		private float _oilTemperatureNeedleSpeed;
		private float _fakeOilHydraPressureSpeed;

		private bool _isLowMotorOilPreassureFailure;
		private bool _isHighHydraulicOilTemperatureFailure;
		private bool _isHighCoolingLiquidTemperatureFailure;
		private bool _isMissingCoolingLiquidTemperatureFeedbackFailure;
		private bool _isHighMotorOilTemperatureFailure;

		public override void Awake()
		{
			base.Awake();
			// Each gauge gets its own speed factor between 0.85 and 1.0, so the four needles move
			// at slightly different rates.
			_coolLiqNeedleSpeed = UnityEngine.Random.Range(0.85f, 1.0f);
			_oilPressureNeedleSpeed = UnityEngine.Random.Range(0.85f, 1.0f);
			_oilTemperatureNeedleSpeed = UnityEngine.Random.Range(0.85f, 1.0f);
			_fakeOilHydraPressureSpeed = UnityEngine.Random.Range(0.85f, 1.0f);
		}

		/// <summary>
		/// Both the ON and OFF needle sets start at their minimum rotation;
		/// ForceDisplayIndicators(false) then shows the OFF images and sends the ON needles toward
		/// their minimum values.
		/// </summary>
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descIndicators = GetComponent<HDES_EX5500_Needles>();

			base.InitializeComponent(screen, descriptor);
			SetRotation(_descIndicators.coolingLiqNeedleON.Pivot, _descIndicators.coolingLiqNeedleON.MinValueRotation);
			SetRotation(_descIndicators.oilPressureNeedleON.Pivot, _descIndicators.oilPressureNeedleON.MinValueRotation);
			SetRotation(_descIndicators.oilTempNeedleON.Pivot, _descIndicators.oilTempNeedleON.MinValueRotation);
			SetRotation(_descIndicators.oilHydraPressureNeeldleON.Pivot, _descIndicators.oilHydraPressureNeeldleON.MinValueRotation);
			SetRotation(_descIndicators.coolingLiqNeedleOFF.Pivot, _descIndicators.coolingLiqNeedleOFF.MinValueRotation);
			SetRotation(_descIndicators.oilPressureNeedleOFF.Pivot, _descIndicators.oilPressureNeedleOFF.MinValueRotation);
			SetRotation(_descIndicators.oilTempNeedleOFF.Pivot, _descIndicators.oilTempNeedleOFF.MinValueRotation);
			SetRotation(_descIndicators.oilHydraPressureNeeldleOFF.Pivot, _descIndicators.oilHydraPressureNeeldleOFF.MinValueRotation);
			ForceDisplayIndicators(false);
			Initialized = true;
			
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.FillRate, NeedlesAnimation);
			databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, NeedlesAnimation);
			databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
		}

		/// <summary>
		/// Inverted: true shows the OFF images and hides the ON ones, false does the reverse.
		/// </summary>
		protected override void DisplayIndications(bool state)
		{
			SetActive(_descIndicators.coolingLiqNeedleImageON, !state);
			SetActive(_descIndicators.oilPressureNeedleImageON, !state);
			SetActive(_descIndicators.oilTempNeedleImageON, !state);
            SetActive(_descIndicators.oilHydraPressureNeeldleImageON, !state);

            SetActive(_descIndicators.coolingLiqNeedleImageOFF, state);
			SetActive(_descIndicators.oilPressureNeedleImageOFF, state);
			SetActive(_descIndicators.oilTempNeedleImageOFF, state);
            SetActive(_descIndicators.oilHydraPressureNeeldleImageOFF, state);
        }

		/// <summary>
		/// Normal: the fake temperature. High-temperature fault: 1. Missing-feedback fault alone:
		/// 0. With both faults set, the high-temperature case wins and returns 1.
		/// </summary>
		private float coolLiqTemp()
		{
			bool isBreakingDown = _isHighCoolingLiquidTemperatureFailure || _isMissingCoolingLiquidTemperatureFeedbackFailure;

			if (!isBreakingDown)
			{
				return _fakeCoolingLiquidTemperature;
			}
			else
			{
				return _isHighCoolingLiquidTemperatureFailure ? 1.0f : 0.0f;
			}
		}

		/// <summary>
		/// true shows the ON images and sends the needles to their live targets; false shows the
		/// OFF images and sends the ON needles to MinValue. The OFF needles are not animated here.
		/// </summary>
		protected override void ForceDisplayIndicators(bool state)
		{
			DisplayIndications(!state);

			if (state)
			{
				StopNeedleCoroutines();
				RegisterNeedle(_descIndicators.coolingLiqNeedleON, () => coolLiqTemp(), _coolLiqNeedleSpeed);
				RegisterNeedle(_descIndicators.oilPressureNeedleON, () => _isLowMotorOilPreassureFailure ? 0.0f : _fakeOilPressure, _oilPressureNeedleSpeed);
				RegisterNeedle(_descIndicators.oilTempNeedleON, () => _isHighMotorOilTemperatureFailure ? 1.0f : _fakeOilTempereature, _oilTemperatureNeedleSpeed);
                RegisterNeedle(_descIndicators.oilHydraPressureNeeldleON, () => _isHighHydraulicOilTemperatureFailure ? 1.0f : _fakeOilHydraPressure, _fakeOilHydraPressureSpeed);
            }
			else
			{
				StopNeedleCoroutines();
				MoveNeedleToValue(_descIndicators.coolingLiqNeedleON,() => _descIndicators.coolingLiqNeedleON.MinValue,  _coolLiqNeedleSpeed);
				MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => _descIndicators.oilPressureNeedleON.MinValue, _oilPressureNeedleSpeed);
				MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => _descIndicators.oilTempNeedleON.MinValue, _oilTemperatureNeedleSpeed);
                MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, ()=> _descIndicators.oilHydraPressureNeeldleON.MinValue, _fakeOilHydraPressureSpeed);
            }
		}

		/// <summary>
		/// Only Accessories with the engine stopped re-targets to live values, and Off drops the
		/// needles to MinValue; any other key state leaves the running routines untouched.
		/// </summary>
		private void NeedlesAnimation(DataBusObject dataBusObject)
		{
			if (_keyState == IgnitionStateType.Accessories && !_isEngineRunning)
			{
				StopNeedleCoroutines();
				// These targets follow the fault flags, like the ones in ForceDisplayIndicators.
				RegisterNeedle(_descIndicators.coolingLiqNeedleON, () => coolLiqTemp(), _coolLiqNeedleSpeed);
				RegisterNeedle(_descIndicators.oilPressureNeedleON, () => _isLowMotorOilPreassureFailure ? 0.0f : _fakeOilPressure, _oilPressureNeedleSpeed);
				RegisterNeedle(_descIndicators.oilTempNeedleON, () => _isHighMotorOilTemperatureFailure ? 1.0f : _fakeOilTempereature, _oilTemperatureNeedleSpeed);
                RegisterNeedle(_descIndicators.oilHydraPressureNeeldleON, () => _isHighHydraulicOilTemperatureFailure ? 1.0f : _fakeOilHydraPressure, _fakeOilHydraPressureSpeed);
            }
			else if (_keyState == IgnitionStateType.Off)
			{
				StopNeedleCoroutines();
				MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => _descIndicators.coolingLiqNeedleON.MinValue, _coolLiqNeedleSpeed);
				MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => _descIndicators.oilPressureNeedleON.MinValue, _oilPressureNeedleSpeed);
				MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => _descIndicators.oilTempNeedleON.MinValue, _oilTemperatureNeedleSpeed);
                MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, () => _descIndicators.oilHydraPressureNeeldleON.MinValue, _fakeOilHydraPressureSpeed);
            }
		}

		/// <summary>
		/// Same steps as MoveNeedleToValue: builds the routine, swaps it in for the pivot, records
		/// it and starts it.
		/// </summary>
		private void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue, float needleSpeed)
		{
			var needleCoroutine = SmoothRotationToValue(needle, needleValue, needleSpeed);
			ReplaceNeedleRoutine(needle.Pivot, needleCoroutine);
			NeedleCoroutines.Add(needleCoroutine);
			StartCoroutine(needleCoroutine);
		}

		private void MoveNeedleToValue(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue, float needleSpeed)
		{
			var needleCoroutine = SmoothRotationToValue(needle, needleValue, needleSpeed);
			ReplaceNeedleRoutine(needle.Pivot, needleCoroutine);
			NeedleCoroutines.Add(needleCoroutine);
			StartCoroutine(needleCoroutine);
		}

		/// <summary>
		/// Stops the routine already driving this pivot and records the new one in its place.
		/// </summary>
		private void ReplaceNeedleRoutine(Transform pivot, IEnumerator routine)
		{
			IEnumerator previous;
			// Only the routine stored for this pivot is stopped; other pivots keep moving.
			if (_needleRoutines.TryGetValue(pivot, out previous)) StopCoroutine(previous);
			_needleRoutines[pivot] = routine;
		}

		/// <summary>
		/// Stops every routine ever recorded, and the list keeps all of its entries.
		/// </summary>
		private void StopNeedleCoroutines()
		{
			foreach (var needleCoroutine in NeedleCoroutines)
			{
				StopCoroutine(needleCoroutine);
			}
		}

		/// <summary>
		/// Each frame the target is recomputed from needleValue, and the current angle closes a
		/// fraction of the gap equal to 1.5 × deltaTime × needleSpeed. Example: deltaTime 0.02 and
		/// speed 0.9 give 0.027, so 2.7% of the remaining gap per frame. Within 0.1 the angle snaps
		/// to the target and the routine ends, so a later target change needs a new routine.
		/// Mathf.Lerp caps the factor at 1, so a long frame jumps straight to the target.
		/// </summary>
		protected IEnumerator SmoothRotationToValue(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue, float needleSpeed)
		{
			var currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
			var destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));

			while (Math.Abs(destinationValue - currentValue) > 0.1f)
			{
				destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));

				yield return null;

				if (Math.Abs(destinationValue - currentValue) < 0.1f)
				{
					SetRotation(needle.Pivot, destinationValue);
				}
				else
				{
					currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleVelocity * Time.deltaTime * needleSpeed));
					SetRotation(needle.Pivot, currentValue);
				}
			}
		}

		/// <summary>
		/// Starts a move that replaces the loop driving that needle; the stored flag keeps later
		/// targets correct.
		/// </summary>
		private void OnVehicleBreakdown(DataBusObject dataBusObject)
		{
			// Values that are not a Breakdown are ignored. Each fault sends its needle to a fixed
			// 0 or 1, and clearing it sends the needle back to the fake value; these moves run
			// whatever the ignition state.
			if (dataBusObject.Value is Breakdown)
			{
				var breakdown = (Breakdown)dataBusObject.Value;
				if (breakdown.Id == Id.LowMotorOilPreassure)
				{
					if (breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => 0, _oilPressureNeedleSpeed); }
					if (!breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => _fakeOilPressure, _oilPressureNeedleSpeed); }
					_isLowMotorOilPreassureFailure = breakdown.IsBrokenDown;
				}
				if (breakdown.Id == Id.HighHydraulicOilTemperature)
				{
					if (breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, () => 1, _fakeOilHydraPressureSpeed); }
					if (!breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, () => _fakeOilHydraPressure, _fakeOilHydraPressureSpeed); }
					_isHighHydraulicOilTemperatureFailure = breakdown.IsBrokenDown;
				}
				if (breakdown.Id == Id.HighCoolingLiquidTemperature)
				{
					if (breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => 1, _coolLiqNeedleSpeed); }
					if (!breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed); }
					_isHighCoolingLiquidTemperatureFailure = breakdown.IsBrokenDown;
				}
				if (breakdown.Id == Id.MissingCoolingLiquidTemperatureFeedback)
				{
					if (breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => 0, _coolLiqNeedleSpeed); }
					if (!breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed); }
					_isMissingCoolingLiquidTemperatureFeedbackFailure = breakdown.IsBrokenDown;
				}
				if (breakdown.Id == Id.HighMotorOilTemperature)
				{
					if (breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => 1, _oilTemperatureNeedleSpeed); }
					if (!breakdown.IsBrokenDown) { MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => _fakeOilTempereature, _oilTemperatureNeedleSpeed); }
					_isHighMotorOilTemperatureFailure = breakdown.IsBrokenDown;
				}
			}
		}
	}
}
