/*
 * Renders the current gear as text plus a neutral image, and hides both when the ignition state
 * says the panel is off. GearHandler holds the engine, key, animation and gear state and makes
 * every visibility decision. HCOM_BP_GearHandler feeds it from the data bus, forwarding state
 * writes through overridden setters. While the gearbox reports a shift, incoming gears are parked,
 * and only the last parked value is applied when the shift ends.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace TellaDor.HUD
{  
  /// <summary>
  /// Plain state holder with no bus access; its owner must set IsEngineRunning, KeyState,
  /// IsInitialAnimation and Gear before calling SetGear or ShowGear.
  /// </summary>
  public class GearHandler
  {
    protected HDES_BP_Gear _descriptor;
    private VehicleDynamics.IGearbox _gearboxController;
    public bool IsEngineRunning { get; set; }
    public int KeyState { get; set; }
    public bool IsInitialAnimation { get; set; }
    public int Gear { get; set; }

    public GearHandler(HDES_BP_Gear descriptor)
    {
      _descriptor = descriptor;
    }

    public void SetGear()
    {
      // Gear 0 shows as "N"; any other value, including a negative one, is shown as its number,
      // for example -1 as "-1".
      _descriptor.GearsText.text = Gear.ToString();
      if (Gear == 0) _descriptor.GearsText.text = "N";

      ShowGear();
    }

    /// <summary>
    /// Hides text and neutral image when forced, or when the engine is off and the key is not 0.
    /// Engine off with key 0 shows them; engine running shows them whatever the key.
    /// </summary>
    public void ShowGear(bool force = false)
    {
      if (force || !IsEngineRunning && (KeyState != 0 || IsEngineRunning))
      {
        SetActive(_descriptor.GearsText, false);
        SetActive(_descriptor.Neutral, false);
      }
      else
      {
        SetActive(_descriptor.GearsText, true);

        // The neutral image is lit for neutral and also throughout the initial animation, whatever
        // the gear.
        if (Gear == 0 || IsInitialAnimation)
        {
          SetActive(_descriptor.Neutral, true);
        }
        else
          SetActive(_descriptor.Neutral, false);
      }
    }

    /// <summary>
    /// Visibility is alpha only, set to 1 or 0; the object stays enabled and keeps its RGB color.
    /// </summary>
    public void SetActive(Image sprite, bool set)
    {
      var color = sprite.color;
      color.a = (set ? 1 : 0);
      sprite.color = color;
    }

    public void SetActive(Graphic graphic, bool set)
    {
      var color = graphic.color;
      color.a = (set ? 1 : 0);
      graphic.color = color;
    }
  }

  public class HCOM_BP_GearHandler : GenericPanelHandler
  {
    protected HDES_BP_Gear _descriptor;
    private VehicleDynamics.IGearbox _gearboxController;
    private GearHandler _gearHandler;
    /// <summary>
    /// Last gear received while shifting; null when nothing is waiting.
    /// </summary>
    private int? _pendingGear;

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

    /// <summary>
    /// Write-only; the value lives in GearHandler and is drawn only once SetGear runs.
    /// </summary>
    public int Gear { set => _gearHandler.Gear = value; }
    public bool IsGearboxShifting { get; set; }

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descriptor = (HDES_BP_Gear)descriptor;
      _gearHandler = new GearHandler(_descriptor);
      base.InitializeComponent(screen, descriptor);
      Initialized = true;
    }

    protected override void SubscribeToBus()
    {
      base.SubscribeToBus();
      databus.SubscribeOnChangeValue(DataBusKey.Gear, OnGear);
      databus.SubscribeOnChangeValue(DataBusKey.IsGearboxShifting, OnGearboxShifting);
    }

    protected override void UnsubscribeToBus()
    {
      base.UnsubscribeToBus();
      databus.UnsubscribeOnChangeValue(DataBusKey.Gear, OnGear);
      databus.UnsubscribeOnChangeValue(DataBusKey.IsGearboxShifting, OnGearboxShifting);
    }

    protected override void DisplayIndicators(bool state)
    {
      _gearHandler.ShowGear();
    }

    protected override void ForceDisplayIndicators(bool state)
    {
      // False forces the gear display off; true does not force it on, but falls back to ShowGear's
      // normal state rule.
      if (!state)
        _gearHandler.ShowGear(true);
      else
        _gearHandler.ShowGear();
    }

    private void OnGear(DataBusObject data)
    {
      // Gear values that arrive while the gearbox is shifting are held back, so the display keeps
      // the last gear until the shift ends and then shows the latest held value.
      if (IsGearboxShifting)
      {
        _pendingGear = (int)data.Value;
        return;
      }

      Gear = (int)data.Value;
      _gearHandler.SetGear();
    }

    private void OnGearboxShifting(DataBusObject dataBusObject)
    {
      IsGearboxShifting = (bool)dataBusObject.Value;
      // When a shift ends with a parked value, that value is drawn and cleared. Example: shift
      // starts, gears 2 then 3 arrive, shift ends, 3 is shown. A shift ending with nothing parked
      // redraws nothing.
      if (!IsGearboxShifting && _pendingGear.HasValue)
      {
        Gear = _pendingGear.Value;
        _pendingGear = null;
        _gearHandler.SetGear();
      }
    }
  }
}
