/*
 * Shows a body-raised lamp and a flashing hoist warning. The warning flashes while the truck moves
 * in a gear other than N, with the gearbox unblocked, the dump body fully down and floating mode
 * off. Each bus handler stores its value; once the key is on and the start-up animation has ended,
 * CheckHoistCoroutine starts or stops one long-lived blinking coroutine as that condition changes.
 * Key-on lights both lamps for InitialAnimationSeconds before DisplayIndicators shows the stored
 * state.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.HUD
{
	public class EH5000DumpHandler : GenericPanelHandler
	{
		
		protected HDES_EH5000_Dump _descDump;
		
		private int _keyState = -1;
		private bool _isEngineRunning;
		private bool _isInFloatingMode = false;
		private float dumpPosition;
		private bool _isInitialAnimation;
		private GearboxAutomaticGear _gear;
		/// <summary>
		/// Created once in InitializeComponent and reused. Stopping and restarting the same
		/// enumerator resumes it where it paused, not from its start.
		/// </summary>
		private IEnumerator HoistCoroutine;
		/// <summary>
		/// Prevents the shared enumerator from being started twice; only CheckHoistCoroutine
		/// changes it.
		/// </summary>
		private bool hoistCoroutineRunning;
		private bool _gearboxBlocked;
		private bool _isMoving;
	
		public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descDump = GetComponent<HDES_EH5000_Dump>();
			base.InitializeComponent(screen, descriptor);
			ForceDisplayIndicators(false);
			// Only floating mode is seeded from the bus (false if absent). Gear, dump position,
			// speed and gearbox lock keep their defaults until their first change event.
			_isInFloatingMode = GetValue(DataBusKey.FloatingMode, false);
			HoistCoroutine = HoistWarningCoroutine();
			Initialized = true;
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.FloatingMode, UpdateModeInPanelByMode);
			databus.SubscribeOnChangeValue(DataBusKey.AutomaticGear, UpdateModeInPanelByGear);
			databus.SubscribeOnChangeValue(DataBusKey.DumpPosition, UpdateModeInPanelByDumpPosition);
			databus.SubscribeOnChangeValue(DataBusKey.Velocity, UpdateModeInPanelBySpeed);
			databus.SubscribeOnChangeValue(DataBusKey.IsGearboxBlocked, UpdateModeInPanelByGearboxBlocked);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.FloatingMode, UpdateModeInPanelByMode);
			databus.UnsubscribeOnChangeValue(DataBusKey.AutomaticGear, UpdateModeInPanelByGear);
			databus.UnsubscribeOnChangeValue(DataBusKey.DumpPosition, UpdateModeInPanelByDumpPosition);
			databus.UnsubscribeOnChangeValue(DataBusKey.Velocity, UpdateModeInPanelBySpeed);
			databus.UnsubscribeOnChangeValue(DataBusKey.IsGearboxBlocked, UpdateModeInPanelByGearboxBlocked);
		}

		protected override void OnEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool) dataBusObject.Value;
		}
		
		protected override void OnIgnitionKey(DataBusObject dataBusObject)
		{
			// Going from off (-1) to on starts the named animation once. Going from on to off
			// blanks both lamps and clears the flag that the stopped coroutine would have cleared.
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

		protected override void DisplayIndicators (bool state)
		{
			// A steady, non-blinking form of the hoist condition; blinking starts only through
			// CheckHoistCoroutine on a later bus change.
			SetActive(_descDump.HoistLightDumpNotFloating, !_isInFloatingMode && _gear != GearboxAutomaticGear.N && !_gearboxBlocked && _isMoving && dumpPosition == 0);
			SetActive(_descDump.DumpUp, dumpPosition != 0);
		}
		
		protected override void ForceDisplayIndicators(bool state)
		{
			SetActive(_descDump.HoistLightDumpNotFloating, state);
			SetActive(_descDump.DumpUp, state);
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
			// Runs before the flag is cleared, which is harmless here because this
			// DisplayIndicators does not check the flag.
			DisplayIndicators(false);
			_isInitialAnimation = false;
		}
		
		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool) dataBusObject.Value;
		}
		
		private void UpdateModeInPanelByMode(DataBusObject dataBusObject)
		{
			_isInFloatingMode = (bool) dataBusObject.Value;

			// The value is stored before the early return, so the condition is current once the
			// key comes on or the animation ends.
			if (_keyState == -1 || _isInitialAnimation) return;
			CheckHoistCoroutine();
		}

		private void CheckHoistCoroutine()
		{
			// Example: gear D, speed 5, gearbox unblocked, dumpPosition 0 and floating off starts
			// the blink. Any dumpPosition other than exactly 0 stops it.
			if (!_isInFloatingMode && _gear != GearboxAutomaticGear.N && !_gearboxBlocked && _isMoving && dumpPosition == 0)
			{
				if (!hoistCoroutineRunning)
				{
					StartCoroutine(HoistCoroutine);
					hoistCoroutineRunning = true;
				}
			}
			else
			{
				if (hoistCoroutineRunning)
				{
					StopCoroutine(HoistCoroutine);
					// A stop mid-blink could leave the lamp lit, so it is hidden explicitly.
					SetActive(_descDump.HoistLightDumpNotFloating, false);
					hoistCoroutineRunning = false;
				}
			}
		}
		
		private void UpdateModeInPanelByGear(DataBusObject dataBusObject)
		{
			_gear = (GearboxAutomaticGear) dataBusObject.Value;
			
			if (_keyState == -1 || _isInitialAnimation) return;
			CheckHoistCoroutine();
		}

		private void UpdateModeInPanelByDumpPosition(DataBusObject dataBusObject)
		{
			dumpPosition = (float) dataBusObject.Value;
			
			if (_keyState == -1 || _isInitialAnimation) return;
			CheckHoistCoroutine();
			// DumpUp is lit for any nonzero position, the opposite of the dumpPosition == 0 term
			// in the hoist condition.
			SetActive(_descDump.DumpUp, dumpPosition != 0);
		}

		private void UpdateModeInPanelBySpeed(DataBusObject dataBusObject)
		{
			float speed = (float) dataBusObject.Value;
			// Strictly above 1, so a speed of exactly 1 counts as stationary.
			_isMoving = speed > 1;
			
			if (_keyState == -1 || _isInitialAnimation) return;
			CheckHoistCoroutine();
		}
		
		private void UpdateModeInPanelByGearboxBlocked(DataBusObject dataBusObject)
		{
			_gearboxBlocked = (bool) dataBusObject.Value;
			
			if (_keyState == -1 || _isInitialAnimation) return;
			CheckHoistCoroutine();
		}

		/// <summary>
		/// Ticks every 0.3 s and lights the lamp only on alternate ticks, giving 0.3 s on and 0.3 s
		/// off while the condition holds. lastStatus survives a stop and restart because the
		/// enumerator is reused.
		/// </summary>
		private IEnumerator HoistWarningCoroutine()
		{
			bool lastStatus = false;
			while (true)
			{
				if(_keyState != -1 && !_isInitialAnimation)
				{
					// The full condition is rechecked on each tick, so the lamp goes dark as soon
					// as any term fails.
					SetActive(_descDump.HoistLightDumpNotFloating, lastStatus && !_isInFloatingMode && _gear != GearboxAutomaticGear.N && !_gearboxBlocked && _isMoving && dumpPosition == 0);
					lastStatus = !lastStatus;
				}
				yield return new WaitForSeconds(0.3f);
			}
		}
	}
}
