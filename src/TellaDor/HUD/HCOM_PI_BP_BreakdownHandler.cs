/*
 * Shows fuel-failure and engine-failure warnings from telemetry instead of the data bus. Each
 * frame, Update polls both telemetry ids and passes a change to a BreakdownHandler, which owns the
 * warning images. Registration follows the descriptor images that are assigned, and every
 * breakdown is shut off on initial values.
 */
using TellaDor.Services.Telemetry;
using VehicleDynamics;
using Breakdown = VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
  public class HCOM_PI_BP_BreakdownHandler : GenericPanelHandlerPI
  {
    protected HDES_BP_Breakdown _descriptor;
    private BreakdownHandler _breakdownHandler;
    
    // Telemetry
    private float _isEngineFailure;
    /// <summary>
    /// Last telemetry readings, compared each frame so the BreakdownHandler is called only on
    /// change. Both start at 0, so an initial 0 reading makes no call and the off state comes from
    /// SetInitialValues.
    /// </summary>
    private float _isNoFuel;

    protected override bool IsEngineRunning
    {
      set
      {
        base.IsEngineRunning = value;
        _breakdownHandler.IsEngineRunning = value;
      }
    }

    protected override int KeyState
    {
      set
      {
        base.KeyState = value;
        _breakdownHandler.KeyState = value;
      }
    }

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descriptor = (HDES_BP_Breakdown)descriptor;
      _breakdownHandler = new BreakdownHandler();
      InitializeBreakdowns();
      base.InitializeComponent(screen, descriptor);
      Initialized = true;
    }

    private void InitializeBreakdowns()
    {
      // Fuel
      if (_descriptor.FuelFailure)
        _breakdownHandler.Breakdowns.Add(Breakdown.Id.NoFuel, new BreakdownHandler.BreakdownSettings(_descriptor.FuelFailure, false));
      // Motor
      if (_descriptor.MotorFailure)
        _breakdownHandler.Breakdowns.Add(Breakdown.Id.EngineFailure, new BreakdownHandler.BreakdownSettings(_descriptor.MotorFailure, false));
    }

    protected override void SetInitialValues()
    {
      base.SetInitialValues();
      _breakdownHandler.ShutoffBreakdowns();
    }

    protected override void InitDict()
    {
      if (_descriptor.FuelFailure) AddSprite(TelemetryId.NoFuel, _descriptor.FuelFailure);
      if (_descriptor.MotorFailure) AddSprite(TelemetryId.EngineFailure, _descriptor.MotorFailure);
    }
    
    protected override void Update()
    {
      base.Update();
      
      // Fuel
      if (_descriptor.FuelFailure != null && _telemetryService.TryGetValue(TelemetryId.NoFuel, out var value))
      {
        if (value != _isNoFuel)
        {
          _isNoFuel = value;
          // Only exactly 1 means active: 0 to 1 turns the breakdown on, and 0.5 is cached but
          // counts as off.
          _breakdownHandler.SetBreakdownState(Breakdown.Id.NoFuel, _isNoFuel == 1);
        }
      }

      // Engine failure
      if(_descriptor.MotorFailure != null && _telemetryService.TryGetValue(TelemetryId.EngineFailure, out value))
      {
        // Same change check as for fuel, reusing the out variable from the fuel read.
        if(value != _isEngineFailure)
        {
          _isEngineFailure = value;
          _breakdownHandler.SetBreakdownState(Breakdown.Id.EngineFailure, _isEngineFailure == 1);
        }
      }
    }
  }
}
