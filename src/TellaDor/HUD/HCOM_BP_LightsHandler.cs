/*
 * Shows the beam indicator and the turn signals from data-bus light values. Dipped and full beam
 * share one image, lit when either key reads true. Left, right and warning changes all read the
 * current three values and pass them to a LightsHandler, which owns the blinker images. State
 * writes are forwarded to that handler so it follows the same engine, key and animation rules as
 * the panel.
 */
namespace TellaDor.HUD
{
  public class HCOM_BP_LightsHandler : GenericPanelHandler
  {
    private HDES_BP_Lights _descriptor;
    private LightsHandler _lightsHandler;

    protected override bool IsEngineRunning
    {
      set
      {
        base.IsEngineRunning = value;
        _lightsHandler.IsEngineRunning = value;
      }
    }

    protected override int KeyState
    {
      set
      {
        base.KeyState = value;
        _lightsHandler.KeyState = value;
      }
    }

    protected override bool IsInitialAnimation
    {
      set
      {
        base.IsInitialAnimation = value;
        _lightsHandler.IsInitialAnimation = value;
      }
    }

    /// <summary>
    /// LightsHandler is built with the descriptor and coroutineService before the base call, since
    /// the overridden setters forward to it.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descriptor = (HDES_BP_Lights)descriptor;
      _lightsHandler = new LightsHandler(_descriptor, coroutineService);
      base.InitializeComponent(screen, descriptor);
      Initialized = true;
    }

    protected override void InitDict()
    {
      // Both beam keys map to the same image; warning lights get no sprite and are shown only
      // through LightsHandler.
      AddSprite(DataBusKey.BeamLights, _descriptor.FullBeamLights);
      AddSprite(DataBusKey.FullBeamLights, _descriptor.FullBeamLights);
      if (_descriptor.LeftBlinker != null) AddSprite(DataBusKey.LeftBlinkerLights, _descriptor.LeftBlinker);
      if (_descriptor.RightBlinker != null) AddSprite(DataBusKey.RightBlinkerLights, _descriptor.RightBlinker);
    }

    protected override void SubscribeToBus()
    {
      base.SubscribeToBus();

      databus.SubscribeOnChangeValue(DataBusKey.BeamLights, OnBeamLights);
      databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnBeamLights);
      databus.SubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
      databus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
      databus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
    }

    protected override void UnsubscribeToBus()
    {
      base.UnsubscribeToBus();
      
      databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, OnBeamLights);
      databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnBeamLights);
      databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
      databus.UnsubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
      databus.UnsubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
    }

    protected override  void DisplayIndicators(bool state)
    {
      base.DisplayIndicators(state);
      // After the base display, the beam image is recomputed from both keys, so either beam being
      // on keeps it lit.
      SetActive(_descriptor.FullBeamLights, TryRead(DataBusKey.BeamLights) || TryRead(DataBusKey.FullBeamLights));
    }

    private void OnBeamLights(DataBusObject dataBusObject)
    {
      // The incoming value is replaced by the OR of both beam keys, so switching one beam off
      // while the other is on keeps the image lit: BeamLights true with FullBeamLights false
      // yields true.
      ApplyOnPanel(new DataBusObject(dataBusObject.Id, TryRead(DataBusKey.BeamLights) || TryRead(DataBusKey.FullBeamLights)));
    }

    private void OnBlinkerLights(DataBusObject dataBusObject)
    {
      // All three flags are re-read from the bus, so CheckBlinkers receives the full current state
      // whichever signal changed.
      var leftBlinker = TryRead(DataBusKey.LeftBlinkerLights);
      var rightBlinker = TryRead(DataBusKey.RightBlinkerLights);
      var warningBlinker = TryRead(DataBusKey.WarningLights);

      _lightsHandler.CheckBlinkers(leftBlinker, rightBlinker, warningBlinker);
    }

    private void OnWarningLights(DataBusObject dataBusObject)
    {
      // Same read as OnBlinkerLights; a warning change re-evaluates both turn signals too.
      var leftBlinker = TryRead(DataBusKey.LeftBlinkerLights);
      var rightBlinker = TryRead(DataBusKey.RightBlinkerLights);
      var warningBlinker = TryRead(DataBusKey.WarningLights);

      _lightsHandler.CheckBlinkers(leftBlinker, rightBlinker, warningBlinker);
    }
  }
}
