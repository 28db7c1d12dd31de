/*
 * Keeps the context service's exercise parameter dictionary in step with live simulation state:
 * the main vehicle's cargo, the dumpers' load level in the scenery and the wind direction. Init
 * receives the services by injection. For the vehicle and physic environment services it either
 * subscribes at once when they already report ready, or waits for their OnServiceReady event,
 * unsubscribes and then subscribes. Each later change event rewrites only keys that already exist
 * in ModifiedExerciseParameteres, using the configuration parser service to turn simulation values
 * into menu strings. Keys are never added here.
 */
using VehicleDynamics;
using VehicleFactory;
using Zenject;
using static TellaDor.Services.PhysicEnvironmentService;

public class ContextManagerScene
{

    private IContextService contextService;
    private IVehicleService vehicleService;
    private IVehicleConfigurationParserService vehicelConfigurationParserService;
    private IPhysicEnvironmentService physicEnvironmentService;

    private ICargo cargo;
    private ISceneryCargoManager sceneryCargoManager;

    /// <summary>
    /// The deformable terrains service is optional; when it is absent sceneryCargoManager stays
    /// null and dumper load changes are never tracked.
    /// </summary>
    [Inject]
    private void Init(IContextService context, IVehicleService vehicle, IPhysicEnvironmentService physicEnvironment, IVehicleConfigurationParserService vehicleConfigurationParser, [InjectOptional]IDeformableTerrainsOperationsService deformableMeshesOperationsService)
    {
        contextService = context;
        vehicleService = vehicle;
        vehicelConfigurationParserService = vehicleConfigurationParser;
        physicEnvironmentService = physicEnvironment;
        
        if (deformableMeshesOperationsService != null)
            sceneryCargoManager = deformableMeshesOperationsService.GetCargoManager();

        // Handles both start-up orders: if the vehicle service is already ready the cargo is
        // looked up now, otherwise the lookup waits until the service fires OnServiceReady.
        if (vehicleService.IsServiceReady)
            SubscribeToVehicleReady();
        else
            vehicleService.OnServiceReady += OnServiceReady;

        if (physicEnvironmentService.IsServiceReady)
            SubscribeToChangesWindDirection();
        else
            physicEnvironmentService.OnServiceReady += OnWindServiceReady;
    }

    private void OnChangeWindDirection(WindDirection direction)
    {
        // Only an existing key is overwritten, so an exercise that never listed WIND_DIRECTION
        // keeps its parameters unchanged.
        if (contextService.ModifiedExerciseParameteres.ContainsKey("WIND_DIRECTION"))
            contextService.ModifiedExerciseParameteres["WIND_DIRECTION"] = physicEnvironmentService.GetMenuKeyWindDirection(direction);
    }

    private void OnWindServiceReady(IService service)
    {
        // Unsubscribing first makes this handler one-shot, so a second ready event does not add a
        // duplicate wind subscription.
        physicEnvironmentService.OnServiceReady -= OnWindServiceReady;
        SubscribeToChangesWindDirection();
    }

    private void OnServiceReady(IService service)
    {
        vehicleService.OnServiceReady -= OnServiceReady;
        SubscribeToVehicleReady();
    }

	private void SubscribeToChangesWindDirection()
    {
		physicEnvironmentService.OnServiceReady -= OnServiceReady;
        physicEnvironmentService.OnChangeWindDirection += OnChangeWindDirection;
    }

    private void SubscribeToVehicleReady()
    {
        // The vehicle interior may have no cargo component; then no load handler is attached and
        // UpdateLoad is never reached.
        cargo = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
        if (cargo != null)
            cargo.OnLoadChanged += OnLoadChanged;

        if (sceneryCargoManager != null)
            sceneryCargoManager.OnDumpersLoadLevelChanged += OnDumpersChargeChanged;
    }

    private void OnLoadChanged()
    {
        UpdateLoad();
    }

    private void OnDumpersChargeChanged()
    {
        UpdateDumpersCharge();
    }

    private void UpdateLoad()
    {
        // The fill level is written with two decimals, e.g. 0.456 becomes "0.46"; the current
        // culture decides the decimal separator.
        if (contextService.ModifiedExerciseParameteres.ContainsKey("WEIGHT_CHARGE"))
            contextService.ModifiedExerciseParameteres["WEIGHT_CHARGE"] = cargo.FillLevel().ToString("0.00");

        // Each axis of the cargo position goes through its own parser method, which maps the
        // dynamics value to the menu's representation.
        if (contextService.ModifiedExerciseParameteres.ContainsKey("POSITION_CHARGE"))
            contextService.ModifiedExerciseParameteres["POSITION_CHARGE"] = vehicelConfigurationParserService.ParseLongitudinalLoadFromDynamicsToMenu(cargo.LongitudinalPosition);
        
        if (contextService.ModifiedExerciseParameteres.ContainsKey("LAT_POSITION_CHARGE"))
            contextService.ModifiedExerciseParameteres["LAT_POSITION_CHARGE"] = vehicelConfigurationParserService.ParseLateralLoadFromDynamicsToMenu(cargo.LateralPosition);

        if (contextService.ModifiedExerciseParameteres.ContainsKey("VERT_POSITION_CHARGE"))
            contextService.ModifiedExerciseParameteres["VERT_POSITION_CHARGE"] = vehicelConfigurationParserService.ParseVerticalLoadFromDynamicsToMenu(cargo.VerticalPosition);
        
        if (contextService.ModifiedExerciseParameteres.ContainsKey("CHARGE_VISCOSITY"))
            contextService.ModifiedExerciseParameteres["CHARGE_VISCOSITY"] = vehicelConfigurationParserService.ParseViscosityLevelFromDynamicsToMenu(cargo.Viscosity);
    }

    private void UpdateDumpersCharge()
    {
        // Formats DumpersLoadLevelSettedFromPI with two decimals, the same way as the cargo
        // weight.
        if (contextService.ModifiedExerciseParameteres.ContainsKey("SCENE_DUMPERS_WEIGHT_CHARGE"))
            contextService.ModifiedExerciseParameteres["SCENE_DUMPERS_WEIGHT_CHARGE"] = sceneryCargoManager.DumpersLoadLevelSettedFromPI.ToString("0.00");
    }

}
