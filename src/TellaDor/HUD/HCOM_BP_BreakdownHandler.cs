/*
 * Shows fuel-failure and engine-failure warnings by passing data-bus changes to a
 * BreakdownHandler. Only the failure images assigned in the descriptor are registered, mapped to
 * panel sprites and subscribed. Engine-running and key-state writes are forwarded so the
 * BreakdownHandler sees the same state as the panel. On initial values every breakdown is shut
 * off.
 */
using VehicleDynamics;
using Breakdown = VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
  public class HCOM_BP_BreakdownHandler : GenericPanelHandler
  {
    protected HDES_BP_Breakdown _descriptor;
    private BreakdownHandler _breakdownHandler;

    private bool _isMotorFailure;
    private bool _isFuelFailure;

    /// <summary>
    /// Only a setter is overridden; each write updates the base and the BreakdownHandler together.
    /// </summary>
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

    /// <summary>
    /// The BreakdownHandler is created before the base call because the IsEngineRunning and
    /// KeyState setters forward to it.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descriptor = (HDES_BP_Breakdown)descriptor;
      _breakdownHandler = new BreakdownHandler();
      InitializeBreakdowns();
      base.InitializeComponent(screen, descriptor);
      Initialized = true;
    }

    /// <summary>
    /// The tests use UnityEngine.Object's bool conversion, so a failure is registered only when its
    /// image is assigned; a descriptor with neither yields an empty breakdown set.
    /// </summary>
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
      // Runs after the base reset, so every registered breakdown starts off.
      _breakdownHandler.ShutoffBreakdowns();
    }

    protected override void InitDict()
    {
      if (_descriptor.FuelFailure) AddSprite(DataBusKey.NoFuel, _descriptor.FuelFailure);
      if (_descriptor.MotorFailure) AddSprite(DataBusKey.EngineFailure, _descriptor.MotorFailure);
    }

    protected override void SubscribeToBus()
    {
      base.SubscribeToBus();
      // Subscription follows the same image checks as InitDict, and UnsubscribeToBus mirrors them.
      if (_descriptor.FuelFailure != null)
        databus.SubscribeOnChangeValue(DataBusKey.NoFuel, OnNoFuel);
      if (_descriptor.MotorFailure != null)
        databus.SubscribeOnChangeValue(DataBusKey.EngineFailure, OnEngineFailure);
    }

    protected override void UnsubscribeToBus()
    {
      base.UnsubscribeToBus();
      if (_descriptor.FuelFailure != null)
        databus.UnsubscribeOnChangeValue(DataBusKey.NoFuel, OnNoFuel);
      if (_descriptor.MotorFailure != null)
        databus.UnsubscribeOnChangeValue(DataBusKey.EngineFailure, OnEngineFailure);
    }

    private void OnEngineFailure(DataBusObject dataBusObject)
    {
      // Casts the bus value to bool; a value of another type throws InvalidCastException.
      _breakdownHandler.SetBreakdownState(Breakdown.Id.EngineFailure, (bool)dataBusObject.Value);
    }

    private void OnNoFuel(DataBusObject dataBusObject)
    {
      _breakdownHandler.SetBreakdownState(Breakdown.Id.NoFuel, (bool)dataBusObject.Value);
    }
  }
}
