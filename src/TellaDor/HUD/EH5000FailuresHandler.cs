/*
 * Turns breakdown events from the data bus into panel lamps. Most faults have a red and a white
 * lamp, of which one is lit; coolant also has an amber missing-signal lamp, and a caution lamp
 * flashes while IsAnyFailure holds. OnVehicleBreakdown updates one flag per breakdown Id and, when
 * the key is not off, the matching lamps. IsAnyFailure then decides whether a Caution coroutine
 * starts, and clearing _Caution ends it at its next tick. Key-on runs a timed animation that
 * lights the red lamps through ForceDisplayIndicators, after which DisplayIndicators redraws from
 * the stored flags.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
	public class EH5000FailuresHandler : GenericPanelHandler
	{
		private HDES_EH5000_Failures _descFailures;
	
		private int _keyState = -1;
		private bool _isEngineRunning;
	
		/// <summary>
		/// The failure flags are written only by OnVehicleBreakdown and read by DisplayIndicators
		/// and IsAnyFailure.
		/// </summary>
		private bool _isCoolingLiquidFailure;
		private bool _isCoolingLiquidMissingSignal;
		private bool _LowMotorOilPreassure;
		private bool _isOilTemperatureFailure;
		private bool _isNoFuelFailure;
		private bool _isEngineFailure;
		private bool _isLowTransmissionOilTemperatureFailure;
		private bool _isHighHydraulicOilTemperatureFailure;
	
		/// <summary>
		/// True while a Caution loop is flashing. It is set in the coroutine's first step and
		/// cleared to end the loop.
		/// </summary>
		private bool _Caution;
		private bool _cautionCoroutineRunning = false;
		private bool _isInitialAnimation;
		/// <summary>
		/// Reassigned to a fresh Caution enumerator on every breakdown event.
		/// </summary>
		private IEnumerator cautionCoroutine;
		
		public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descFailures = GetComponent<HDES_EH5000_Failures>();
			base.InitializeComponent(screen, descriptor);
			Initialized = true;
		}
		
		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
		}
		
		protected override void OnEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool) dataBusObject.Value;
		}
		
		protected override void OnIgnitionKey(DataBusObject dataBusObject)
		{
			// Going from off (-1) to on starts the named animation once. Going from on to off
			// blanks the lamps and clears the flag that the stopped coroutine would not reset.
			if (_keyState == -1)
			{
				_keyState = (int) dataBusObject.Value;
				if (_keyState != -1)
				{
					StartCoroutine("InitialAnimation", InitialAnimationSeconds);
				}
			}
			else if (_keyState != -1)
			{
				_keyState = (int) dataBusObject.Value;
				if (_keyState == -1)
				{
					ForceDisplayIndicators(false);
					StopCoroutine("InitialAnimation");
					_isInitialAnimation = false;
				}
			}
		}
		
		protected override void SetInitialValues()
		{
			base.SetInitialValues();
			ForceDisplayIndicators(false);
		}
		
		protected override void ApplyOnPanel(DataBusObject dataBusObject)
		{
			// Runs when the engine is running or the key value is 0; when the first clause is
			// false, the engine is already known to be off.
			if(_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
			{
				// Of the values routed here, only DumpPosition reaches the base panel update, and
				// only when sprites holds images for it.
				if(dataBusObject.Id == DataBusKey.DumpPosition)
					if(sprites.ContainsKey(dataBusObject.Id))
						base.ApplyOnPanel(dataBusObject);

				// StartCoroutine runs Caution up to its first yield at once, which sets _Caution,
				// so this guard blocks a second loop on the next call.
				if (IsAnyFailure() && !_Caution)
					StartCoroutine("Caution");
				else if (!IsAnyFailure()) _Caution = false;
			}
			else
			{
				// Otherwise every image registered for this key is hidden.
				foreach (var image in sprites[dataBusObject.Id])
				{
					SetActive(image, false);
				}
			}
		}
		
		private bool DumpPosition(DataBusObject dataBusObject)
		{
			// A threshold test: 0.05 or above gives true, while 0.04 gives false.
			return (float) dataBusObject.Value >= 0.05f;
		}
		
		private void IndicatorsAnimation(DataBusObject dataBusObject)
		{
			if (_keyState == -1)
			{
				_keyState = (int) dataBusObject.Value;
				if (_keyState != -1)
				{
					StartCoroutine("InitialAnimation", InitialAnimationSeconds);
				}
			}
			else if (_keyState != -1)
			{
				_keyState = (int) dataBusObject.Value;
				if (_keyState == -1)
				{
					ForceDisplayIndicators(false);
					StopCoroutine("InitialAnimation");
					_isInitialAnimation = false;
				}
			}
		}
		
		private IEnumerator InitialAnimation(float seconds)
		{
			_isInitialAnimation = true;
			ForceDisplayIndicators(true);
			yield return new WaitForSeconds(seconds);
			// Cleared before redrawing so that the panel counts as out of its animation while
			// DisplayIndicators runs.
			_isInitialAnimation = false;
			DisplayIndicators(false);
		}
		
		/// <summary>
		/// Redraws every lamp from the stored flags. The coolant white lamp shows only when neither
		/// the red overheat lamp nor the amber missing-signal lamp does.
		/// </summary>
		private void DisplayIndicators(bool state)
		{
			SetActive(_descFailures.coolingLiquidOverheatingRed, _isCoolingLiquidFailure);
			SetActive(_descFailures.coolingLiquidOverheatingAmbar, _isCoolingLiquidMissingSignal);
			SetActive(_descFailures.coolingLiquidOverheatingWhite, !_isCoolingLiquidMissingSignal && !_isCoolingLiquidFailure);
			SetActive(_descFailures.oilPressureRed, _LowMotorOilPreassure);
			SetActive(_descFailures.oilPressureWhite, !_LowMotorOilPreassure);
			SetActive(_descFailures.oilTemperatureRed, _isOilTemperatureFailure);
			SetActive(_descFailures.oilTemperatureWhite, !_isOilTemperatureFailure);
			SetActive(_descFailures.fuelLevelRed, _isNoFuelFailure);
			SetActive(_descFailures.fuelLevelWhite, !_isNoFuelFailure);
			SetActive(_descFailures.engineOverHeat, _isEngineFailure);
			SetActive(_descFailures.transmissionOilPressureLow, _isLowTransmissionOilTemperatureFailure);
			// Optional lamps are null-checked because not every panel descriptor assigns them.
			if(_descFailures.hydraulicOilTempHigh != null) SetActive(_descFailures.hydraulicOilTempHigh, _isHighHydraulicOilTemperatureFailure);
			
			if(_descFailures.crawlerTension != null) SetActive(_descFailures.crawlerTension, state);
			if(_descFailures.hydraulicTempRed != null) SetActive(_descFailures.hydraulicTempRed, _isHighHydraulicOilTemperatureFailure);
		
			// When no failure remains, the flashing loop is told to stop and the caution lamp is
			// set to state.
			if (IsAnyFailure() && !_Caution)
				StartCoroutine("Caution");
			else if (!IsAnyFailure())
			{
				_Caution = false;
				if(_descFailures.caution != null)
					SetActive(_descFailures.caution, state);
			}
		}
		
		/// <summary>
		/// With state true, lights each red or warning lamp present and hides the white and amber
		/// ones; with false, hides them all.
		/// </summary>
		private void ForceDisplayIndicators(bool state)
		{
			if (_descFailures.coolingLiquidOverheatingRed != null)
			{
				SetActive(_descFailures.coolingLiquidOverheatingRed, state);
				SetActive(_descFailures.coolingLiquidOverheatingAmbar, false);
				SetActive(_descFailures.coolingLiquidOverheatingWhite, false);
			}

			if (_descFailures.oilPressureRed != null)
			{
				SetActive(_descFailures.oilPressureRed, state);
				SetActive(_descFailures.oilPressureWhite, false);
			}

			if (_descFailures.oilTemperatureRed != null)
			{
				SetActive(_descFailures.oilTemperatureRed, state);
				SetActive(_descFailures.oilTemperatureWhite, false);
			}

			if (_descFailures.fuelLevelRed != null)
			{
				SetActive(_descFailures.fuelLevelRed, state);
				SetActive(_descFailures.fuelLevelWhite, false);
			}

			if (_descFailures.warning != null) SetActive(_descFailures.warning, state);
			SetActive(_descFailures.engineOverHeat, state);
			SetActive(_descFailures.transmissionOilPressureLow, state);
			if (_descFailures.caution != null) SetActive(_descFailures.caution, state);
			// Ends any running Caution loop at its next 0.3 s tick, so its flashing does not carry
			// on through the animation or after key-off.
			_Caution = false;
			if (_descFailures.caution != null) SetActive(_descFailures.caution, state);

			if (_descFailures.hydraulicTempRed != null)
			{
				SetActive(_descFailures.hydraulicTempRed, state);
				SetActive(_descFailures.hydraulicTempWhite, false);
			}

			if (_descFailures.crawlerTension != null) SetActive(_descFailures.crawlerTension, state);
			if (_descFailures.hydraulicOilTempHigh != null) SetActive(_descFailures.hydraulicOilTempHigh, state);
		}
		
		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool) dataBusObject.Value;
		}
		
		private void OnVehicleBreakdown(DataBusObject dataBusObject)
		{
			cautionCoroutine = Caution();
			// Values that are not a Breakdown are ignored.
			if (dataBusObject.Value != null && dataBusObject.Value is Breakdown)
			{
				bool newState = ((Breakdown)dataBusObject.Value).IsBrokenDown;
				if(((Breakdown)dataBusObject.Value).Id == Id.HighCoolingLiquidTemperature)
				{
					_isCoolingLiquidFailure = newState;
					if (_keyState != -1)
						SetActive(_descFailures.coolingLiquidOverheatingRed, _isCoolingLiquidFailure);
				}
				if(((Breakdown)dataBusObject.Value).Id == Id.MissingCoolingLiquidTemperatureFeedback)
				{
					// Missing coolant feedback only switches the amber and white lamps.
					// IsAnyFailure leaves it out, so it never starts the caution flash.
					_isCoolingLiquidMissingSignal = newState;
					if (_keyState != -1)
					{
						SetActive(_descFailures.coolingLiquidOverheatingAmbar, _isCoolingLiquidMissingSignal);
						// White is recomputed here because it depends on both coolant flags.
						SetActive(_descFailures.coolingLiquidOverheatingWhite, !_isCoolingLiquidMissingSignal && !_isCoolingLiquidFailure);
					}
				}
				if(((Breakdown)dataBusObject.Value).Id == Id.LowMotorOilPreassure)
				{
					_LowMotorOilPreassure = newState;
					if (_keyState != -1)
					{
						SetActive(_descFailures.oilPressureRed, _LowMotorOilPreassure);
						SetActive(_descFailures.oilPressureWhite, !_LowMotorOilPreassure);
					}
				}
				if(((Breakdown)dataBusObject.Value).Id == Id.HighMotorOilTemperature)
				{
					_isOilTemperatureFailure = newState;
					if (_keyState != -1)
					{
						SetActive(_descFailures.oilTemperatureRed, _isOilTemperatureFailure);
						SetActive(_descFailures.oilTemperatureWhite, !_isOilTemperatureFailure);
					}
				}
				if(((Breakdown)dataBusObject.Value).Id == Id.NoFuel)
				{
					_isNoFuelFailure = newState;
					if (_keyState != -1)
					{
						SetActive(_descFailures.fuelLevelRed, _isNoFuelFailure);
						SetActive(_descFailures.fuelLevelWhite, !_isNoFuelFailure);
					}
				}
				
				if(((Breakdown)dataBusObject.Value).Id == Id.EngineFailure)
				{
					_isEngineFailure = newState;
					if (_keyState != -1) SetActive(_descFailures.engineOverHeat, _isEngineFailure);
				}
				
				if(((Breakdown)dataBusObject.Value).Id == Id.LowTransmissionOilTemperature)
				{
					_isLowTransmissionOilTemperatureFailure = newState;
					if (_keyState != -1) SetActive(_descFailures.transmissionOilPressureLow, _isLowTransmissionOilTemperatureFailure);
				}
				
				// This flag is only updated when the panel has the hydraulicOilTempHigh lamp, so
				// on panels without that lamp this failure never counts in IsAnyFailure.
				if(((Breakdown)dataBusObject.Value).Id == Id.HighHydraulicOilTemperature)
					if (_descFailures.hydraulicOilTempHigh != null)
					{
						_isHighHydraulicOilTemperatureFailure = newState;
						if (_keyState != -1) SetActive(_descFailures.hydraulicOilTempHigh, _isHighHydraulicOilTemperatureFailure);
					}
				
				// While the key is off the flags still change but no flash starts; flashing begins
				// on a later call that passes these checks.
				if (IsAnyFailure() && !_Caution && _keyState != -1)
					StartCoroutine(cautionCoroutine);
				else if (!IsAnyFailure())
					_Caution = false;
			}
		}
		
		/// <summary>
		/// Reads a key directly from the bus. Returns false when the key cannot be read and
		/// otherwise casts its value to bool.
		/// </summary>
		private bool TryRead(DataBusKey id)
		{
			DataBusObject outValue;
		
			if(databus.TryRead(id, out outValue)) return (bool)outValue.Value;
			else return false;
		}
		
		/// <summary>
		/// Combines seven of the eight failure flags; the missing coolant signal is not included.
		/// </summary>
		private bool IsAnyFailure()
		{
			return _isEngineFailure || 
			       _isCoolingLiquidFailure || 
			       _LowMotorOilPreassure || 
			       _isOilTemperatureFailure ||
			       _isNoFuelFailure ||
			       _isLowTransmissionOilTemperatureFailure||
			       _isHighHydraulicOilTemperatureFailure;
		}
	
		/// <summary>
		/// Hides the lamp, marks flashing active, then toggles every 0.3 s, lit on the first pass,
		/// so one on/off cycle takes 0.6 s. When _Caution goes false, the loop ends after its
		/// current wait and the lamp is hidden.
		/// </summary>
		private IEnumerator Caution()
		{
			bool lastStatus = false;
			if(_descFailures.caution != null) SetActive(_descFailures.caution, false);
			_Caution = true;
			while (_Caution)
			{
				lastStatus = !lastStatus;
				if(_descFailures.caution != null) SetActive(_descFailures.caution, lastStatus);
				yield return new WaitForSeconds(0.3f);
			}
			SetActive(_descFailures.caution, false);
		}
	
		private void OnDestroy()
		{
			// Stops the Caution loop started by name when the component is destroyed.
			StopCoroutine("Caution");
		}
	}
}
