/*
 * Flags driving faster than 5 km/h in either direction with the rotary light off. The snowplow and
 * standard rotary light keys share one callback, so whichever key changed last sets the cached
 * state. Update combines that state with the speed each frame and passes the result to the edge
 * object, whose OnHigh handler fires the infraction.
 */
using VehicleDynamics;
using Zenject;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
	public class RotaryLightsInfraction : InfractionMonobehaviour
	{

		private IDataBusService _databus;

		IVehicleService _vehicleService;

		FilteredSignalEdge _flankedRotary;
		IVehicleRigidbody _vehicleRigidbody;

		bool _infraction;
		bool _light;
        
		[Inject]
		void Construct(IVehicleService vehicleService, IDataBusService databus)
		{
			_vehicleService = vehicleService;
			enabled = false;
			_databus = databus;
		}

		public override void Init()
		{
			_vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
			_flankedRotary = new FilteredSignalEdge(0f, 0f);
			_databus.SubscribeOnChangeValue(DataBusKey.SnowplowRotaryLights, RotaryLights);
			// Same handler as the line above, so both keys write the same field.
			_databus.SubscribeOnChangeValue(DataBusKey.RotaryLight, RotaryLights);
			enabled = true;
			_initialized = true;
			_flankedRotary.OnHigh += OnRotaryLights;

		}

		private void OnRotaryLights()
		{
			FireInfractionEvent();

		}

		private void Update()
		{

			if (!_initialized) return;

			// Example: light off at -6 km/h gives 6 > 5, so true; at exactly 5 km/h it is false.
			_infraction = (_light == false && Mathf.Abs(_vehicleRigidbody.SpeedInKilometersPerHour()) > 5);

			_flankedRotary.Update(_infraction);
		}


		private void RotaryLights(DataBusObject dataBusObject)
		{
			_light = (bool)dataBusObject.Value;
		}

		public override bool IsInfringing()
		{
			return _flankedRotary != null && _flankedRotary.RawSignal;
		}

		public override void Dispose()
		{
			// Drops both subscriptions only if Init made them.
			if (_initialized)
			{
				_databus.UnsubscribeOnChangeValue(DataBusKey.SnowplowRotaryLights, RotaryLights);
				_databus.UnsubscribeOnChangeValue(DataBusKey.RotaryLight, RotaryLights);
			}
			base.Dispose();
		}
	}
}
