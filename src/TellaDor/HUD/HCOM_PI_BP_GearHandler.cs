/*
 * Shows the gear from telemetry, reusing GearHandler for all visibility rules. Update polls the
 * shifting flag and then the gear value each frame. While shifting, gear changes are ignored, but
 * because the stored gear then stays unchanged, the latest value is applied on the first frame
 * after the shift ends. State writes are forwarded to GearHandler through overridden setters.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace TellaDor.HUD
{
  public class HCOM_PI_BP_GearHandler : GenericPanelHandlerPI
  {
    protected HDES_BP_Gear _descriptor;
    private VehicleDynamics.IGearbox _gearboxController;
    private GearHandler _gearHandler;

    protected override bool IsEngineRunning
    {
      set
      {
        base.IsEngineRunning = value;
        _gearHandler.IsEngineRunning = value;
      }
    }

    protected override int KeyState
    {
      set
      {
        base.KeyState = value;
        _gearHandler.KeyState = value;
      }
    }

    protected override bool IsInitialAnimation
    {
      set
      {
        base.IsInitialAnimation = value;
        _gearHandler.IsInitialAnimation = value;
      }
    }

    public int Gear
    {
      get => _gearHandler.Gear;
      set => _gearHandler.Gear = value;
    }

    public bool IsGearboxShifting { get; set; }

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descriptor = (HDES_BP_Gear)descriptor;
      _gearHandler = new GearHandler(_descriptor);
      base.InitializeComponent(screen, descriptor);
      Initialized = true;
    }

    protected override void Update()
    {
      base.Update();
      
      // Shifting is read before the gear, so a gear change in the same frame that a shift starts
      // is held back.
      if (_telemetryService.TryGetValue(TelemetryId.IsGearboxShifting, out var value))
      {
        var isShifting = value == 1;
        
        if (isShifting != IsGearboxShifting)
        {
          IsGearboxShifting = isShifting;
        }
      }
      
      if (_telemetryService.TryGetValue(TelemetryId.GearShift, out value))
      {
        // The float reading is truncated toward zero, so 2.9 becomes gear 2.
        var newGear = (int) value;
        
        // GearHandler's Gear starts at 0, so a first reading of 0 does not call SetGear.
        if (newGear != Gear)
        {
          OnGear(newGear);
        }
      }
    }

    protected override void DisplayIndicators(bool state)
    {
      _gearHandler.ShowGear();
    }

    protected override void ForceDisplayIndicators(bool state)
    {
      if (!state)
        _gearHandler.ShowGear(true);
      else
        _gearHandler.ShowGear();
    }

    private void OnGear(int value)
    {
      // Gear is not stored, so the next Update still sees a difference and retries once shifting
      // stops.
      if (IsGearboxShifting)
        return;

      Gear = value;
      _gearHandler.SetGear();
    }
  }
}
