/*
 * Drives the auto-speed-mode panel from data-bus change events. It lights one of five mode images
 * (off, cruise, retarder and their preselected forms), a retarder icon and the target speed. When
 * the ignition key goes from off (-1) to any other value, a timed start-up animation shows the off
 * image, retarder icon, km/h labels and target speed, and DisplayIndicators then restores the real
 * state by rereading the current mode from the bus. Mode changes that arrive while the key is off
 * or the animation runs are dropped. _isSpeedVisible, written by two IsSpeedSetActive handlers,
 * gates both the target speed text and the retarder icon.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace TellaDor.HUD
{
	public class EH5000AutoSpeedModeHandler : GenericPanelHandler
	{
		/// <summary>
		/// Resolved from the same GameObject in InitializeComponent; every panel method below
		/// dereferences it.
		/// </summary>
		private HDES_EH5000_AutoSpeedMode _descAutoSpeedMode;
		
		/// <summary>
		/// Last ignition key value seen. -1 means key off and is also the start value, so the first
		/// value other than -1 counts as a key-on.
		/// </summary>
		private int _keyState = -1;
		private bool _isEngineRunning;
		private bool _isInitialAnimation;
		/// <summary>
		/// Mirrors the IsSpeedSetActive bus value. It controls whether the target speed is shown
		/// and, together with _isAutoRetarderMode, the retarder icon.
		/// </summary>
		private bool _isSpeedVisible;
		/// <summary>
		/// True only for the Retarder mode and not for RetarderPreSelected; set in
		/// SetSpeedModeInPanel.
		/// </summary>
		private bool _isAutoRetarderMode;
	
		public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
		{
			// Must be assigned before SetInitialValues, DisplayIndicators or
			// ForceDisplayIndicators run, since each of them dereferences it.
			_descAutoSpeedMode = GetComponent<HDES_EH5000_AutoSpeedMode>();
			base.InitializeComponent(screen, descriptor);
			// Seeds visibility from the current bus value (false when absent), so the panel starts
			// from the present value instead of waiting for a change event.
			_isSpeedVisible = (bool)new DataBusObject(DataBusKey.IsSpeedSetActive,
				GetValue(DataBusKey.IsSpeedSetActive, false)).Value;
			Initialized = true;
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.AutoSpeedMode, SetSpeedModeInPanel);
			databus.SubscribeOnChangeValue(DataBusKey.IsSpeedSetActive, IsSpeedSetable);
			// Both handlers for IsSpeedSetActive write _isSpeedVisible; one updates the target
			// speed and the other the retarder icon.
			databus.SubscribeOnChangeValue(DataBusKey.IsSpeedSetActive, IsRetarderActive);
			databus.SubscribeOnChangeValue(DataBusKey.TargetSpeedInKmH, SetTargetSpeedInPanel);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.AutoSpeedMode, SetSpeedModeInPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.IsSpeedSetActive, IsSpeedSetable);
			databus.UnsubscribeOnChangeValue(DataBusKey.IsSpeedSetActive, IsRetarderActive);
			databus.UnsubscribeOnChangeValue(DataBusKey.TargetSpeedInKmH, SetTargetSpeedInPanel);

		}

		protected override void OnEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool) dataBusObject.Value;
		}
		
		protected override void OnIgnitionKey(DataBusObject dataBusObject)
		{
			// On a key-off to key-on transition the animation starts once; further non -1 values
			// while the key is on do not restart it.
			if (_keyState == -1)
			{
				_keyState = (int) dataBusObject.Value;
				if (_keyState != -1)
				{
					// Started by name so that the StopCoroutine("InitialAnimation") call below can
					// stop it.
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
		
		/// <summary>
		/// Called with false after the animation to restore the live panel. The mode images are
		/// cleared, then SetSpeedModeInPanel re-lights the current mode read from the bus (default
		/// 0). The km/h labels are shown, and the target speed follows _isSpeedVisible.
		/// </summary>
		protected override void DisplayIndicators (bool state)
		{
			SetActive(_descAutoSpeedMode.AutoCruise, state);
			SetActive(_descAutoSpeedMode.Off, state);
			SetActive(_descAutoSpeedMode.AutoRetard, state);
			// When SetSpeedModeInPanel runs, it overwrites this with _isSpeedVisible &&
			// _isAutoRetarderMode. For example, Retarder mode with speed set inactive ends with
			// the icon hidden.
			SetActive(_descAutoSpeedMode.RetarderIcon, _isAutoRetarderMode);
			SetActive(_descAutoSpeedMode.AutoRetardPreselected, state);
			SetActive(_descAutoSpeedMode.AutoCruisePreselected, state);
			SetSpeedModeInPanel(new DataBusObject(DataBusKey.AutoSpeedMode,
				GetValue(DataBusKey.AutoSpeedMode, 0)));
			
			foreach (var text in _descAutoSpeedMode.KmPerHourIconsInPanel)
			{
				SetActive(text, !state);
			}
			
			if(_descAutoSpeedMode.TargetSpeed != null)
				SetActive(_descAutoSpeedMode.TargetSpeed, state || _isSpeedVisible);
		}

		/// <summary>
		/// The start-up look when state is true: of the mode images only Off is lit, along with the
		/// retarder icon, km/h labels and target speed. With false, everything here is hidden.
		/// </summary>
		protected override void ForceDisplayIndicators(bool state)
		{
			SetActive(_descAutoSpeedMode.AutoCruise, false);
			SetActive(_descAutoSpeedMode.Off, state);
			SetActive(_descAutoSpeedMode.AutoRetard, false);
			SetActive(_descAutoSpeedMode.RetarderIcon, state);
			SetActive(_descAutoSpeedMode.AutoRetardPreselected, false);
			SetActive(_descAutoSpeedMode.AutoCruisePreselected, false);
			
			foreach (var text in _descAutoSpeedMode.KmPerHourIconsInPanel)
			{
				SetActive(text, state);
			}
			
			if(_descAutoSpeedMode.TargetSpeed != null)
				SetActive(_descAutoSpeedMode.TargetSpeed, state);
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
			// Set before the forced display so that SetSpeedModeInPanel ignores mode changes
			// during the wait.
			_isInitialAnimation = true;
			ForceDisplayIndicators(true);
			yield return new WaitForSeconds(seconds);
			// Cleared before DisplayIndicators, because SetSpeedModeInPanel (called from it) does
			// nothing while this flag is true.
			_isInitialAnimation = false;
			DisplayIndicators(false);
		}
		
		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool) dataBusObject.Value;
		}

		private void SetSpeedModeInPanel(DataBusObject dataBusObject)
		{
			// Updates that arrive while the key is off or the animation runs are dropped, not
			// queued; DisplayIndicators later rereads the mode from the bus.
			if(_keyState != -1 && !_isInitialAnimation)
			{
				// Hides the currently lit image before lighting the new one, so at most one mode
				// image is shown.
				if(ActiveImage() != null)
					SetActive(ActiveImage(), false);
				
				VehicleDynamics.PreselectionAutoSpeedMode type = (VehicleDynamics.PreselectionAutoSpeedMode) dataBusObject.Value;
				_isAutoRetarderMode = type == VehicleDynamics.PreselectionAutoSpeedMode.Retarder;
				// A value that matches none of the five cases leaves every mode image hidden.
				switch (type)
				{
					case VehicleDynamics.PreselectionAutoSpeedMode.Retarder:
						SetActive(_descAutoSpeedMode.AutoRetard, true);
						break;
					case VehicleDynamics.PreselectionAutoSpeedMode.Off:
						SetActive(_descAutoSpeedMode.Off, true);
						break;
					case VehicleDynamics.PreselectionAutoSpeedMode.Cruise:
						SetActive(_descAutoSpeedMode.AutoCruise, true);
						break;
					case VehicleDynamics.PreselectionAutoSpeedMode.CruisePreselected:
						SetActive(_descAutoSpeedMode.AutoCruisePreselected, true);
						break;
					case VehicleDynamics.PreselectionAutoSpeedMode.RetarderPreSelected:
						SetActive(_descAutoSpeedMode.AutoRetardPreselected, true);
						break;
				}
				SetActive(_descAutoSpeedMode.RetarderIcon, _isSpeedVisible && _isAutoRetarderMode);
			}
		}

		/// <summary>
		/// Returns the first image whose color alpha is exactly 1, checked in the order Off,
		/// AutoCruise, AutoRetard, AutoCruisePreselected, AutoRetardPreselected. Returns null when
		/// none matches.
		/// </summary>
		private Image ActiveImage()
		{
			if (_descAutoSpeedMode.Off.color.a == 1) return _descAutoSpeedMode.Off;
			else if (_descAutoSpeedMode.AutoCruise.color.a == 1) return _descAutoSpeedMode.AutoCruise;
			else if (_descAutoSpeedMode.AutoRetard.color.a == 1) return _descAutoSpeedMode.AutoRetard;
			else if (_descAutoSpeedMode.AutoCruisePreselected.color.a == 1) return _descAutoSpeedMode.AutoCruisePreselected;
			else if (_descAutoSpeedMode.AutoRetardPreselected.color.a == 1) return _descAutoSpeedMode.AutoRetardPreselected;
			else return null;
		}
		
		/// <summary>
		/// Lights Off and hides the other four mode images, leaving the retarder icon and target
		/// speed untouched.
		/// </summary>
		private void setDefaultSpeedModeInPanel()
		{
			SetActive(_descAutoSpeedMode.Off, true);
			SetActive(_descAutoSpeedMode.AutoCruise, false);
			SetActive(_descAutoSpeedMode.AutoRetard, false);
			SetActive(_descAutoSpeedMode.AutoCruisePreselected, false);
			SetActive(_descAutoSpeedMode.AutoRetardPreselected, false);
		}

		private void SetTargetSpeedInPanel(DataBusObject dataBusObject)
		{
			SetActive(_descAutoSpeedMode.TargetSpeed, _isSpeedVisible);
			// Floored to a whole number, so 57.9 gives "57" and -0.2 gives "-1".
			_descAutoSpeedMode.TargetSpeed.text = Mathf.FloorToInt((float) dataBusObject.Value).ToString();
		}
		
		private void IsSpeedSetable(DataBusObject dataBusObject)
		{
			_isSpeedVisible = (bool)dataBusObject.Value;
			SetActive(_descAutoSpeedMode.TargetSpeed, _isSpeedVisible);
		}

		/// <summary>
		/// Shares the IsSpeedSetActive event with IsSpeedSetable. The icon appears only when speed
		/// set is active and the mode is exactly Retarder.
		/// </summary>
		private void IsRetarderActive(DataBusObject dataBusObject)
		{
			_isSpeedVisible = (bool)dataBusObject.Value;
			SetActive(_descAutoSpeedMode.RetarderIcon, _isSpeedVisible && _isAutoRetarderMode);
		}
	}
}
