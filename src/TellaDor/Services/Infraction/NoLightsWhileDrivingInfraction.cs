/*
 * Flags driving faster than 2 km/h with the selected lights off, and also the moment cargo starts
 * being loaded while those lights are on. Light state and cargo amount arrive through data-bus
 * change callbacks that cache their values in fields. Update combines these with the vehicle speed
 * each frame and passes the result to the edge object. Its OnHigh handler fires the infraction and
 * clears the loading flag.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class NoLightsWhileDrivingInfraction : InfractionMonobehaviour
	{
		public enum LightsType
		{
			BeamLights = 0,
			WorkLights = 1
		}

		/// <summary>
		/// Picks which lights key is watched; it is read only in Construct, so changing it after
		/// injection has no effect.
		/// </summary>
		public LightsType _lightsType;
		private DataBusKey _lightsBusKey;
		private DataBusKey _dumperloadBusKey;

		private float _dumperLoad = 0;
		private float _previousDumperLoad = 0;

		private IDataBusService _databus;

		IVehicleService _vehicleService;

		FilteredSignalEdge _flankedLights;
		IVehicleRigidbody _vehicleRigidbody;

		bool _infraction;
		bool _light;
		/// <summary>
		/// Set by DumperLoadOnChange and cleared only in OnLights, so it stays true until the
		/// infraction has fired.
		/// </summary>
		bool _LightsDuringLoad;

		[Inject]
		void Construct(IVehicleService vehicleService, IDataBusService databus)
		{
			_vehicleService = vehicleService;
			enabled = false;
			_LightsDuringLoad = false;
			_dumperLoad = 0;
			_previousDumperLoad = 0;

			_databus = databus;
			if (_lightsType == LightsType.BeamLights)
				_lightsBusKey = DataBusKey.BeamLights;
			else
				_lightsBusKey = DataBusKey.FrontWorkLights;

			_dumperloadBusKey = DataBusKey.CargoInVehicle;

		}

		public override void Init()
		{
			_vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
			_flankedLights = new FilteredSignalEdge(0f, 0f);
			_databus.SubscribeOnChangeValue(_lightsBusKey, Lights);
			_databus.SubscribeOnChangeValue(_dumperloadBusKey, DumperLoadOnChange);
			enabled = true;
			_initialized = true;
			_flankedLights.OnHigh += OnLights;

		}

		private void OnLights()
		{
			FireInfractionEvent();
			_LightsDuringLoad = false;

		}

		private void Update()
		{

			if (!_initialized) return;

			// Example: lights off at 3 km/h gives true, while lights on at 30 km/h gives false
			// unless a load start is latched.
			_infraction = (_light == false && _vehicleRigidbody.SpeedInKilometersPerHour() > 2) || _LightsDuringLoad == true;
			
			_flankedLights.Update(_infraction);
		}

		private void Lights(DataBusObject dataBusObject)
		{
			// Unboxing cast, so the bus value for this key must be a bool or the cast throws.
			_light = (bool)dataBusObject.Value;
		}

		private void DumperLoadOnChange(DataBusObject dataBusObject)
		{
			// A load start is a change from exactly 0 to a positive amount while the lights are
			// on: 0 then 1.5 sets the flag, and 1.5 then 3 does not.
			_previousDumperLoad = _dumperLoad;
			_dumperLoad = (float)dataBusObject.Value;
			if(_light == true && _previousDumperLoad == 0 && _dumperLoad > 0)
            {
				_LightsDuringLoad = true;
			}
			_previousDumperLoad = _dumperLoad;
		}

		public override bool IsInfringing()
		{
			return _flankedLights != null && _flankedLights.RawSignal;
		}

		public override void Dispose()
		{
			if (_initialized)
			{
				_databus.UnsubscribeOnChangeValue(_lightsBusKey, Lights);
			}
			base.Dispose();
		}
	}
}
