/*
 * Shows a rabbit and a turtle sprite, each from its own bus flag. InitDict registers only the
 * sprites that exist; both keys are routed to ApplyOnPanel on change. After the base sets its
 * initial values, both sprites are forced hidden.
 */
using UnityEngine;

namespace TellaDor.HUD
{
	public class HCOM_RabbitTurtleHandler : GenericPanelHandler
	{
		private HDES_RabbitTurtle _descriptor;

		private int _keyState = IgnitionStateType.Off;
		private bool _isEngineRunning = false;
		private bool _isInitialAnimation;
		private bool _isTurtleMode;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descriptor = GetComponent<HDES_RabbitTurtle>();
			base.InitializeComponent(screen, descriptor);
			Initialized = true;
		}


		protected override void InitDict()
		{
			// A missing sprite is left unregistered, so changes to its key have no sprite to
			// update.
			if (_descriptor.rabbit != null)
				AddSprite(DataBusKey.RabbitMode, _descriptor.rabbit);
			if (_descriptor.turtle != null)
				AddSprite(DataBusKey.TurtleMode, _descriptor.turtle);
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.RabbitMode, ApplyOnPanel);
			databus.SubscribeOnChangeValue(DataBusKey.TurtleMode, ApplyOnPanel);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.RabbitMode, ApplyOnPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.TurtleMode, ApplyOnPanel);
		}

		protected override void SetInitialValues()
		{
			base.SetInitialValues();
			ForceDisplayIndicators(false);
		}

		/// <summary>
		/// Ignores state and shows each sprite from the value TryRead returns for its key.
		/// </summary>
		protected override void DisplayIndicators(bool state)
		{
			SetActive(_descriptor.rabbit, TryRead(DataBusKey.RabbitMode));
			SetActive(_descriptor.turtle, TryRead(DataBusKey.TurtleMode));
		}

		protected override void ForceDisplayIndicators(bool state)
		{
			SetActive(_descriptor.rabbit, state);
			SetActive(_descriptor.turtle, state);
		}
	}
}
