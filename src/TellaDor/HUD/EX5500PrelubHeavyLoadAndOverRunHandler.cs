/*
 * Shows the overrun, heavy-load and prelubrication indicators from the data bus flags IdleMode,
 * HeavyLoadMode and HydraulicsPrelubrication. Idle and heavy-load changes are ignored while the
 * ignition is Off, but prelubrication changes always apply. The heavyLoad and prelub indicators
 * may be absent and are null-checked; overRun is used directly.
 */
using UnityEngine;

using VehicleDynamics;

namespace TellaDor.HUD
{
	public class EX5500PrelubHeavyLoadAndOverRunHandler : MSPIndicatorsHandler
	{
		private HDES_EX5500_PrelubHeavyLoadAndOverRun _descIndicators;
		private bool _isIdleMode;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descIndicators = GetComponent<HDES_EX5500_PrelubHeavyLoadAndOverRun>();
			base.InitializeComponent(screen, descriptor);
			ForceDisplayIndicators(false);
			Initialized = true;
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.IdleMode, UpdateIdleMode);
			databus.SubscribeOnChangeValue(DataBusKey.HeavyLoadMode, UpdateHeavyLoadMode);
			databus.SubscribeOnChangeValue(DataBusKey.HydraulicsPrelubrication, UpdatePrelubrication);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.IdleMode, UpdateIdleMode);
			databus.UnsubscribeOnChangeValue(DataBusKey.HeavyLoadMode, UpdateHeavyLoadMode);
			databus.UnsubscribeOnChangeValue(DataBusKey.HydraulicsPrelubrication, UpdatePrelubrication);
		}

		/// <summary>
		/// Ignores state and shows each indicator from its current bus value, with false when no
		/// value is present.
		/// </summary>
		protected override void DisplayIndications(bool state)
		{
			SetActive(_descIndicators.overRun, this.GetValue<bool>(DataBusKey.IdleMode, false));
			if (_descIndicators.heavyLoad != null)
				SetActive(_descIndicators.heavyLoad, this.GetValue<bool>(DataBusKey.HeavyLoadMode, false));
		}

		/// <summary>
		/// Forces overrun and heavy load to state; prelubrication is left as it is.
		/// </summary>
		protected override void ForceDisplayIndicators(bool state)
		{
			SetActive(_descIndicators.overRun, state);
			if (_descIndicators.heavyLoad != null)
				SetActive(_descIndicators.heavyLoad, state);
		}

		/// <summary>
		/// Casts the bus value to bool, so a value of any other type throws.
		/// </summary>
		private void UpdateIdleMode(DataBusObject dataBusObject)
		{
			if (_keyState != IgnitionStateType.Off)
				SetActive(_descIndicators.overRun, (bool)dataBusObject.Value);
		}

		private void UpdateHeavyLoadMode(DataBusObject dataBusObject)
		{
			if (_keyState != IgnitionStateType.Off)
			{
				if(_descIndicators.heavyLoad != null)
					SetActive(_descIndicators.heavyLoad, (bool)dataBusObject.Value);
			}
		}

		/// <summary>
		/// Not gated by key state, unlike the other two updates.
		/// </summary>
		private void UpdatePrelubrication(DataBusObject dataBusObject)
		{
			if(_descIndicators.prelub != null)
				SetActive(_descIndicators.prelub, (bool)dataBusObject.Value);
		}
	}
}
