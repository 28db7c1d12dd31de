/*
 * Flags a running engine with the selected lights off. Two data-bus subscriptions cache the light
 * and engine states. Update combines them each frame and passes the result to the edge object,
 * whose OnHigh handler fires the infraction. Dispose removes both subscriptions, but only after
 * Init has made them.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{

	public class NoLightsWhileEngineOnInfraction : InfractionMonobehaviour
	{
		public enum LightsType
		{
			BeamLights = 0,
			WorkLights = 1
		}

        /** Own light type enum, so this layer does not depend on the lights enum of the external interface layer,
         * nor on the xml data that tells the WorkLights apart from the SnowplowFrontWorkLights.*/
		public LightsType lightsType;

		/// <summary>
		/// Set in Construct from lightsType; any value other than BeamLights maps to
		/// FrontWorkLights.
		/// </summary>
		private DataBusKey busKey;

		private IDataBusService _databus;

		IVehicleService _vehicleService;

		FilteredSignalEdge _flankedLights;

		bool _infraction;
		bool _light;
		/// <summary>
		/// Both flags start false, so nothing is flagged until the bus reports the engine running.
		/// </summary>
		bool _engineOn;

		[Inject]
		void Construct(IVehicleService vehicleService, IDataBusService databus)
		{
			_vehicleService = vehicleService;
			enabled = false;


			_databus = databus;
			if (lightsType == LightsType.BeamLights)
				busKey = DataBusKey.BeamLights;
			else
				busKey = DataBusKey.FrontWorkLights;


		}

		public override void Init()
		{
			_flankedLights = new FilteredSignalEdge(1f, 5f);
			_databus.SubscribeOnChangeValue(busKey, Lights);
			_databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, EngineOn);
			enabled = true;
			_initialized = true;
			_flankedLights.OnHigh += OnLights;

		}

		private void OnLights()
		{
			FireInfractionEvent();

		}

		private void Update()
		{

			if (!_initialized) return;

            // Example: engine running with lights off gives true; engine off gives false whatever
            // the lights are.
            _infraction = (_light == false && _engineOn);
			
			_flankedLights.Update(_infraction);
		}

		private void Lights(DataBusObject dataBusObject)
		{
			_light = (bool)dataBusObject.Value;
		}

		private void EngineOn(DataBusObject dataBusObject)
		{
			_engineOn = (bool)dataBusObject.Value;
		}

		public override bool IsInfringing()
		{
			return _flankedLights != null && _flankedLights.RawSignal;
		}

		public override void Dispose()
		{
			// Unsubscribes only after Init, which is where both subscriptions were made.
			if (_initialized)
			{
				_databus.UnsubscribeOnChangeValue(busKey, Lights);
				_databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, EngineOn);
			}
			base.Dispose();
		}
	}
}
