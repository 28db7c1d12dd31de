/*
 * Shows the beam indicator and turn signals from telemetry. Update compares each reading with a
 * cached value and reacts only to changes. Dipped and high beam share one image whose value is the
 * larger of the two readings. A single indicators reading is decoded into left and right flags,
 * and CheckBlinkers on a LightsHandler receives those with the warning flag. State writes are
 * forwarded to the handler.
 */
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
  public class HCOM_PI_BP_LightsHandler : GenericPanelHandlerPI
  {
    private HDES_BP_Lights _descriptor;
    private LightsHandler _lightsHandler;

    /// <summary>
    /// Cached raw readings; each starts at 0, so an initial 0 reading triggers nothing.
    /// </summary>
    private float _dipLightsValue;
    private float _highBeamLightsValue;
    private float _indicatorsLightsValue;
    
    /// <summary>
    /// Decoded blinker state passed to LightsHandler each time indicators or warning lights change.
    /// </summary>
    private bool _leftBlinkerValue;
    private bool _rightBlinkerValue;
    private bool _warningLightsValue;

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

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descriptor = (HDES_BP_Lights)descriptor;
      _lightsHandler = new LightsHandler(_descriptor, coroutineService);
      base.InitializeComponent(screen, descriptor);
      Initialized = true;
    }

    protected override void InitDict()
    {
      // Both beam ids map to the same image; both blinker images are registered under the single
      // Indicators id.
      AddSprite(TelemetryId.DipLights, _descriptor.FullBeamLights);
      AddSprite(TelemetryId.HighBeam, _descriptor.FullBeamLights);

      if (_descriptor.LeftBlinker != null)
        AddSprite(TelemetryId.Indicators, _descriptor.LeftBlinker);
      if (_descriptor.RightBlinker != null)
        AddSprite(TelemetryId.Indicators, _descriptor.RightBlinker);
    }

    protected override void Update()
    {
      base.Update();
      
      if (_telemetryService.TryGetValue(TelemetryId.DipLights, out var value))
      {
        if (_dipLightsValue != value)
        {
          _dipLightsValue = value;
          // Uses the larger of both beam readings, so dipped at 1 with high beam at 0 gives 1 and
          // keeps the image lit.
          ApplyOnPanel(TelemetryId.DipLights, System.Math.Max(_dipLightsValue, _highBeamLightsValue));
        }
      }
      
      if (_telemetryService.TryGetValue(TelemetryId.HighBeam, out value))
      {
        if (_highBeamLightsValue != value)
        {
          _highBeamLightsValue = value;
          ApplyOnPanel(TelemetryId.HighBeam, System.Math.Max(_dipLightsValue, _highBeamLightsValue));
        }
      }
      
      // Indicators are handled before warning lights, so a frame changing both first calls
      // CheckBlinkers with the previous warning flag and then again with the new one.
      if (_telemetryService.TryGetValue(TelemetryId.Indicators, out value))
      {
        if (_indicatorsLightsValue != value)
        {
          _indicatorsLightsValue = value;
          OnBlinkerLights(TelemetryId.Indicators, value);
        }
      }
      
      if (_telemetryService.TryGetValue(TelemetryId.WarningLights, out value))
      {
        // Only a reading of exactly 1 counts as on; the flag is stored before OnWarningLights
        // runs, so that call sees the new value.
        var warningLightsOn = value == 1;
        if (_warningLightsValue != warningLightsOn)
        {
          _warningLightsValue = warningLightsOn;
          OnWarningLights(TelemetryId.WarningLights, value);
        }
      }
    }

    protected override void DisplayIndicators(bool state)
    {
      base.DisplayIndicators(state);
      
      // A false state also turns the blinkers off through LightsHandler before the beam image is
      // set.
      if (!state)
        _lightsHandler.ShutoffBlinkers();
      
      SetActive(_descriptor.FullBeamLights, 
        TryRead(TelemetryId.DipLights) || TryRead(TelemetryId.HighBeam)
        );
    }

    private void OnBlinkerLights(TelemetryId telemetryId, float value)
    {
      // 1 means left only, 2 right only; any other reading, including 0, turns both off.
      switch (value)
      {
        case 1:
          _leftBlinkerValue = true;
          _rightBlinkerValue = false;
          break;
        case 2:
          _leftBlinkerValue = false;
          _rightBlinkerValue = true;
          break;
        default:
          _leftBlinkerValue = false;
          _rightBlinkerValue = false;
          break;
      }
      
      _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);
    }

    private void OnWarningLights(TelemetryId telemetryId, float value)
    {
      // Both arguments are unused; the call relies on the flags cached by Update and
      // OnBlinkerLights.
      _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);
    }
  }
}
