/*
 * Flags using the retarder while the environment applies a slippery or degraded surface modifier.
 * The environment service pushes configurations to OnEnvConfiguration, which recomputes the
 * terrain flag. Update reads the retarder position when the vehicle service is ready and passes
 * both flags to the edge object, whose OnHigh handler fires the infraction. Since the subscription
 * is made in Init, only configurations that arrive after Init are seen.
 */
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using VehicleDynamics;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Services.Infraction
{
	public class RetarderInfraction : InfractionMonobehaviour
	{
		/// <summary>
		/// Modifier types treated as bad terrain; matching any one of them is enough.
		/// </summary>
		private List<TModifiers> badModifiers = new List<TModifiers>()
		{ TModifiers.ICY,
		  TModifiers.OIL,
		  TModifiers.SNOW,
		  TModifiers.AQUAPLANING,
		  TModifiers.ICY_ADHERENCE,
		  TModifiers.DEGRADED_ASPHALT};

		private IVehicleService _vehicleService;
		private IVehicle _query;
		private IVehicleInput _vehicleInput;
		private IEnvironmentService _environmentService;
		private FilteredSignalEdge _flankedIsBadRetarder;

		private bool _activeRetarder;
		private bool _badTerrain;

		[Inject]
		void Inject(IVehicleService vehicleService, IEnvironmentService environmentService)
		{
			_vehicleService = vehicleService;
			_environmentService = environmentService;
		}

		public override void Init()
		{
			_flankedIsBadRetarder = new FilteredSignalEdge(0.1f, 0.1f);
			_flankedIsBadRetarder.OnHigh += OnBadRetarderDetected;
			_query = _vehicleService.MainVehicle.Dynamics;
			_vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
			_environmentService.OnEnvConfiguration += OnEnvConfiguration;
			_initialized = true;
		}

		private void OnEnvConfiguration(IEnvironmentConfiguration environmentconfiguration)
		{
			// The flag is reset first, so a configuration without bad modifiers clears it; the
			// loop returns at the first match.
			_badTerrain = false;
			foreach (IModifierEnvironment modifier in environmentconfiguration.ModifiersApplied)
			{
				if (badModifiers.Contains(modifier.ModifierType))
				{
					_badTerrain = true;
					return;
				}
			}
		}

		private void OnBadRetarderDetected()
		{
			FireInfractionEvent();
		}

		private void Update()
		{
			if (!_initialized) return;
            // While the service is not ready, the last retarder reading is kept, and it starts as
            // false.
            if (_vehicleService.IsServiceReady)
            {
				// Any nonzero position counts as active, whatever its sign or size.
				_activeRetarder = _vehicleInput.RetarderPosition() != 0;
			}

			_flankedIsBadRetarder.Update(_activeRetarder && _badTerrain);
		}
        
		public override bool IsInfringing()
		{
			return ObjectUtil.IsNotNull(_flankedIsBadRetarder) && _flankedIsBadRetarder.RawSignal;
		}

		public override void Dispose()
		{
			if (_initialized)
				_flankedIsBadRetarder.OnHigh -= OnBadRetarderDetected;
			base.Dispose();
		}
	}
}
