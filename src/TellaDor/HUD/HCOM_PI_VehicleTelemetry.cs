/*
 * Drives a HUD panel that mirrors live vehicle telemetry. Each frame it reads values from the
 * injected global telemetry service and writes them to the images, sliders and texts of an
 * HDES_PI_VehicleTelemetry descriptor. The screen calls InitializeComponent, which stores the
 * descriptor, dims the root canvas, hides the indicator images and tries to turn telemetry on,
 * while Zenject's Initialize subscribes to the service-ready and back-from-simulation events.
 * InitializeComponent, OnEnable and the ready event can each turn telemetry on, but only by
 * setting the flag that Update checks before calling LoadTelemetry. LoadTelemetry refreshes the
 * shared gear, blinker and beam widgets, then hands off to one vehicle loader chosen by the first
 * panel marked Available, and disabling, destroying or leaving the simulation clears the flag and
 * dims the canvas again.
 */
using DG.Tweening;
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Built on AbstractHComponent so a HUD screen can pass it a descriptor. Start, the lifecycle
    /// handlers and every loader dereference telemetryDescriptor, so InitializeComponent has to run
    /// before Start and before telemetry is enabled.
    /// </summary>
    public class HCOM_PI_VehicleTelemetry : AbstractHComponent
    {
        #region vars
        /// <summary>
        /// The gate Update reads. Only CheckTelemetryActivation sets it, and OnDisable, OnDestroy
        /// and OnExitSimulation clear it, so per-frame reads stop whenever the canvas is dimmed.
        /// </summary>
        private bool _telemetryEnable = false;

        private IContextService _contextService;
        /// <summary>
        /// Set by InitializeComponent from the descriptor passed in. Start, OnDisable, OnDestroy
        /// and all loaders use it without a null check, so they assume InitializeComponent has
        /// already run.
        /// </summary>
        HDES_PI_VehicleTelemetry telemetryDescriptor;

        /// <summary>
        /// Source of every number shown: TryGetValue reports whether a key is present, GetValue
        /// returns its float, and VehicleInfo, when not null, supplies the gear multiplier and the
        /// steering wheel range.
        /// </summary>
        private IGlobalTelemetryService _globalTelemetryService;
        // Simulator Modes (Training or Exam)
        private ISimulatorModes _simulatorModes;

        // References to service orchestrator
        private GlobalOrchestratorFromList _globalOrchestrator;

        /// <summary>
        /// Shared out target for the TryGetValue presence checks. Most callers ignore it and read
        /// the key again with GetValue; the retarder text in LoadMineSimTelemetry is the one place
        /// that prints it directly.
        /// </summary>
        private float value;

        /// <summary>
        /// These two null checks are cached once in Start so LoadLogSimTelemetry avoids Unity
        /// object comparisons every frame. Nothing recomputes them if those texts are assigned or
        /// destroyed later.
        /// </summary>
        private bool _isForwardShiftTextNotNull;
        private bool _isMotionWheelAngleNotNull;

        /// <summary>
        /// Taken from LogSimPanel in Start whatever panel is active; only LoadLogSimTelemetry reads
        /// it.
        /// </summary>
        private HDES_PI_VehicleTelemetry.ForkElements _forkElements;
        /// <summary>
        /// Assigned only in InitializationIndicators, and only when the excavator panel is the
        /// first Available panel in that method's chain. LoadMaqSimExcavatorTelemetry reads it
        /// every frame.
        /// </summary>
        private HDES_PI_VehicleTelemetry.ExcavatorIndicators _excavatorDescriptorElements;

        private float _lastDumpPosition;
        /// <summary>
        /// Previous smoothed speed for the excavator speed text. Each frame moves 20% of the way
        /// toward the new reading: last 10 and new 20 give 12, which becomes the next lastVelocity.
        /// </summary>
        private float lastVelocity;
        #endregion

        #region Init
        /// <summary>
        /// Caches the fork elements and two null checks from the LogSim panel. It relies on
        /// InitializeComponent having set telemetryDescriptor before Unity calls Start; otherwise
        /// the first line throws a NullReferenceException.
        /// </summary>
        void Start()
        {
            _forkElements = telemetryDescriptor.LogSimPanel.ForkElements;
            _isMotionWheelAngleNotNull = telemetryDescriptor.LogSimPanel.MotionWheelAngle != null;
            _isForwardShiftTextNotNull = _forkElements.SideViewForwardShiftText != null;
        }

        /// <summary>
        /// Zenject calls this to store the services and subscribe to the ready and
        /// back-from-simulation events. OnDestroy removes both handlers, and it unsubscribes from
        /// the orchestrator without a null check, so injection has to have happened before
        /// destruction.
        /// </summary>
        [Inject]
        void Initialize(IContextService contextService,
            ISimulatorModes simulatorModes,
            IGlobalTelemetryService globalTelemetryService,
            GlobalOrchestratorFromList globalOrchestrator)
        {
            _contextService = contextService;
            _simulatorModes = simulatorModes;
            _globalTelemetryService = globalTelemetryService;
            _globalOrchestrator = globalOrchestrator;

            // When the scene telemetry service becomes ready later, CheckTelemetryActivation runs
            // again. This lets the HUD light up even if InitializeComponent found no subscription
            // yet.
            _globalTelemetryService.OnSceneTelemetryServiceReady += OnTelemetryServiceReady;
            _globalOrchestrator.OnBackFromSimulationEvent += OnExitSimulation;
        }


        /// <summary>
        /// Serves as the listener for both toggles. It ignores isOn and sets each panel from the
        /// current state of its own toggle, so changing either toggle refreshes both panels.
        /// </summary>
        void OnConsumptionsPanel(bool isOn)
        {
            telemetryDescriptor.ConsumptionInLetersPerHundredPanel.SetActive(telemetryDescriptor.ConsumptionInLetersPerHundredToggle.isOn);
            telemetryDescriptor.ConsumptionInKmPerLeterPanel.SetActive(telemetryDescriptor.ConsumptionInKmPerLeterToggle.isOn);
        }

        /// <summary>
        /// Entry point from the HUD screen. It casts the descriptor, which throws
        /// InvalidCastException for any other descriptor type, and sets the root canvas to half
        /// alpha with input blocked until telemetry is active. It then wires both consumption
        /// toggles to OnConsumptionsPanel and syncs the panels once, hides the indicator images,
        /// and finally tries activation, so the canvas goes straight to full alpha if the service
        /// is already subscribed.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            telemetryDescriptor = (HDES_PI_VehicleTelemetry)descriptor;

            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootCanvas))
            {
                telemetryDescriptor.RootCanvas.alpha = 0.5f;
                telemetryDescriptor.RootCanvas.blocksRaycasts = false;
                telemetryDescriptor.RootCanvas.interactable = false;
            }

            if (telemetryDescriptor.ConsumptionInLetersPerHundredToggle != null && telemetryDescriptor.ConsumptionInKmPerLeterToggle != null)
            {
                telemetryDescriptor.ConsumptionInLetersPerHundredToggle.onValueChanged.AddListener(OnConsumptionsPanel);
                telemetryDescriptor.ConsumptionInKmPerLeterToggle.onValueChanged.AddListener(OnConsumptionsPanel);
                OnConsumptionsPanel(true);
            }

            InitializationIndicators();


            CheckTelemetryActivation();
        }

        /// <summary>
        /// Overrides the base with no action; the screen data is not used.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// Sets indicator images to alpha 0 at once (duration 0) so nothing looks lit before the
        /// first telemetry frame. Only the first Available panel in this chain is prepared, and the
        /// MineSim and dumper panels have no branch here.
        /// </summary>
        void InitializationIndicators()
        {
            // The shared beam and blinker images are optional in the descriptor. LoadTelemetry
            // checks the same images in pairs before driving them.
            if (telemetryDescriptor.DippedBeamImage != null)
                telemetryDescriptor.DippedBeamImage.CrossFadeAlpha(0, 0, false);

            if (telemetryDescriptor.MainBeamImage != null)
                telemetryDescriptor.MainBeamImage.CrossFadeAlpha(0, 0, false);

            if (telemetryDescriptor.LeftBlinkerImage != null)
                telemetryDescriptor.LeftBlinkerImage.CrossFadeAlpha(0, 0, false);

            if (telemetryDescriptor.RightBlinkerImage != null)
                telemetryDescriptor.RightBlinkerImage.CrossFadeAlpha(0, 0, false);

            // A car panel reuses the pickup panel's four-wheel-drive and differential images when
            // HasPickupFunctions is set.
            if (telemetryDescriptor.CarPanel.Available)
            {
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.CarPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.CarPanel.OnboardTechnologiesImages);

                if (telemetryDescriptor.CarPanel.HasPickupFunctions)
                {
                    telemetryDescriptor.PickupPanel.DifferentialBlock.CrossFadeAlpha(0f, 0, false);
                    telemetryDescriptor.PickupPanel.FourH.CrossFadeAlpha(0f, 0, false);
                    telemetryDescriptor.PickupPanel.FourL.CrossFadeAlpha(0f, 0, false);
                    telemetryDescriptor.PickupPanel.TwoH.CrossFadeAlpha(0f, 0, false);
                }
                else
                {
                    // Without pickup functions the images' parent objects are deactivated instead
                    // of faded, so everything under those parents is hidden, not just the images.
                    telemetryDescriptor.PickupPanel.DifferentialBlock.transform.parent.gameObject.SetActive(false);
                    telemetryDescriptor.PickupPanel.FourH.transform.parent.gameObject.SetActive(false);
                    telemetryDescriptor.PickupPanel.FourL.transform.parent.gameObject.SetActive(false);
                    telemetryDescriptor.PickupPanel.TwoH.transform.parent.gameObject.SetActive(false);
                }

            }
            else if (telemetryDescriptor.TruckPanel.Available)
            {
                // The truck starts with its box and differential lamps off, plus its basic and
                // onboard-technology groups.
                telemetryDescriptor.TruckPanel.OpenningBoxImage.CrossFadeAlpha(0, 0, false);
                telemetryDescriptor.TruckPanel.DifferentialLockImage.CrossFadeAlpha(0, 0, false);
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.TruckPanel.BasicIndicatorsImages);
                telemetryDescriptor.TruckPanel.DifferentialLockImage.CrossFadeAlpha(0f, 0, false);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.TruckPanel.OnboardTechnologiesImages);
            }
            else if (telemetryDescriptor.BusPanel.Available)
            {
                telemetryDescriptor.BusPanel.DoorImage.CrossFadeAlpha(0, 0, false);
                telemetryDescriptor.BusPanel.RampImage.CrossFadeAlpha(0, 0, false);
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.BusPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.BusPanel.OnboardTechnologiesImages);
            }
            else if (telemetryDescriptor.SnowplowPanel.Available)
            {
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.SnowplowPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.SnowplowPanel.OnboardTechnologiesImages);
                telemetryDescriptor.SnowplowPanel.BeaconLightImage.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.SnowplowPanel.FloatingModeImage.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.SnowplowPanel.SpreaderSystemImage.CrossFadeAlpha(0f, 0, false);
            }
            else if (telemetryDescriptor.MotorbikePanel.Available)
            {
                // The motorbike has no basic-indicator group and no ESP image. Only its own lamps
                // and the ABS and ASR images are faded.
                telemetryDescriptor.MotorbikePanel.MotorFailureImage.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.MotorbikePanel.NeutralImage.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.MotorbikePanel.NoFuelImage.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ABSImage.CrossFadeAlpha(0, 0, false);
                telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ASRImage.CrossFadeAlpha(0, 0, false);
                telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ASRRunningImage.CrossFadeAlpha(0, 0, false);
            }
            else if (telemetryDescriptor.PickupPanel.Available)
            {
                LoadInitialBasicIndicatorsTelemetry(telemetryDescriptor.PickupPanel.BasicIndicatorsImages);
                LoadInitialOnboardTechnologiesTelemetry(telemetryDescriptor.PickupPanel.OnboardTechnologiesImages);
                telemetryDescriptor.PickupPanel.DifferentialBlock.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.PickupPanel.FourH.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.PickupPanel.FourL.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.PickupPanel.TwoH.CrossFadeAlpha(0f, 0, false);
                telemetryDescriptor.PickupPanel.RotaryLight.CrossFadeAlpha(0f, 0, false);
            }
            else if (telemetryDescriptor.LogSimPanel.Available)
            {
                // LogSim hides only the belt image at start. Its other lamps keep their authored
                // alpha until the first LoadLogSimTelemetry sets them.
                telemetryDescriptor.LogSimPanel.MainIndicators.BeltImage.CrossFadeAlpha(0f, 0, false);
            }
            else if (telemetryDescriptor.MaqSimExcavatorPanel.Available)
            {
                // The excavator group is only stored here, not faded. Its images show as authored
                // until LoadMaqSimExcavatorTelemetry runs.
                _excavatorDescriptorElements = telemetryDescriptor.MaqSimExcavatorPanel;
            }
        }
        #endregion


        #region Unity Methods
        /// <summary>
        /// Going inactive stops telemetry and returns the canvas to the dimmed, non-interactive
        /// state. OnEnable retries activation later.
        /// </summary>
        void OnDisable()
        {
            _telemetryEnable = false;
            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootCanvas))
            {
                telemetryDescriptor.RootCanvas.alpha = 0.5f;
                telemetryDescriptor.RootCanvas.blocksRaycasts = false;
                telemetryDescriptor.RootCanvas.interactable = false;
            }
        }

        /// <summary>
        /// Telemetry is pulled here once per frame rather than pushed by the service, so all widget
        /// updates happen in this call while the flag is set.
        /// </summary>
        void Update()
        {
            if (_telemetryEnable)
                LoadTelemetry();
        }

        /// <summary>
        /// Re-enabling retries activation. If InitializeComponent has not run yet,
        /// telemetryDescriptor is null and CheckTelemetryActivation does nothing.
        /// </summary>
        void OnEnable()
        {
            CheckTelemetryActivation();
        }
        
        /// <summary>
        /// Removes the service and orchestrator handlers and the toggle listeners added in
        /// InitializeComponent, so a destroyed component receives no more callbacks.
        /// </summary>
        private void OnDestroy()
        {
            _telemetryEnable = false;
            if (ObjectUtil.IsNotNull(_globalTelemetryService))
            {
                _globalTelemetryService.OnSceneTelemetryServiceReady -= OnTelemetryServiceReady;

            }
            _globalOrchestrator.OnBackFromSimulationEvent -= OnExitSimulation;

            ////Quitar listeners
            if (telemetryDescriptor.ConsumptionInKmPerLeterToggle != null)
                telemetryDescriptor.ConsumptionInKmPerLeterToggle.onValueChanged.RemoveListener(OnConsumptionsPanel);
            if (telemetryDescriptor.ConsumptionInLetersPerHundredToggle != null)
                telemetryDescriptor.ConsumptionInLetersPerHundredToggle.onValueChanged.RemoveListener(OnConsumptionsPanel);
        }
        #endregion

        #region service handlers
        /// <summary>
        /// Turns telemetry on only when all of these hold: a descriptor exists, the service exists
        /// and reports a subscription, and this component is enabled. In Replay mode the file named
        /// by the TelemetryFilePath context variable must also exist; if it does not, the method
        /// returns and leaves the flag and canvas as they were. On success the root canvas goes to
        /// full alpha and accepts input.
        /// </summary>
        private void CheckTelemetryActivation()
        {
            if (ObjectUtil.IsNotNull(telemetryDescriptor)
                && ObjectUtil.IsNotNull(_globalTelemetryService)
                && _globalTelemetryService.AmSubscribedToService()
                && enabled)
            {
                if (_simulatorModes.Mode == Mode.Replay && !ReplayFileManager.Exists(_contextService.GetVariableValue<string>("TelemetryFilePath")))
                    return;

                _telemetryEnable = true;
                if (ObjectUtil.IsNotNull(telemetryDescriptor.RootCanvas))
                {
                    telemetryDescriptor.RootCanvas.alpha = 1;
                    telemetryDescriptor.RootCanvas.blocksRaycasts = true;
                    telemetryDescriptor.RootCanvas.interactable = true;
                }
            }
        }

        /// <summary>
        /// Per-frame refresh: shared widgets first, then exactly one vehicle loader. The chain
        /// order differs from InitializationIndicators, since MineSim, excavator and dumper are
        /// checked before LogSim here, and only the first Available panel is updated.
        /// </summary>
        private void LoadTelemetry()
        {
            if (telemetryDescriptor.GearText != null)
            {
                // Gear math. A multiplier of 1, the default when VehicleInfo is null, shows the
                // raw gear. With multiplier 2: raw 1 gives 2/2 = 1, raw 3 gives 4/2 = 2, raw 4
                // gives 4/2 = 2, and raw 0 gives 0. Negative gears pass through unchanged, integer
                // division truncates, and a multiplier of 0 throws DivideByZeroException at the
                // modulo.
                int multiplier = 1;

                if (ObjectUtil.IsNotNull(_globalTelemetryService.VehicleInfo))
                {
                    multiplier = _globalTelemetryService.VehicleInfo.multiplier;
                }

                if (_globalTelemetryService.TryGetValue(TelemetryId.GearShift, out value))
                {
                    int rawGear = (int)_globalTelemetryService.GetValue(TelemetryId.GearShift);
                    bool compensate = Math.Abs(rawGear) % multiplier == 1;
                    var gear = rawGear < 0 ? rawGear : (compensate ? rawGear + 1 : rawGear) / multiplier;
                    telemetryDescriptor.GearText.text = gear.ToString();
                }
            }

            // Both blinker images must exist. The Indicators value chooses a side: 1 lights only
            // the left image, 2 only the right, and any other value hides both.
            if (telemetryDescriptor.LeftBlinkerImage != null && telemetryDescriptor.RightBlinkerImage != null)
            {
                if (_globalTelemetryService.TryGetValue(TelemetryId.Indicators, out value))
                    telemetryDescriptor.LeftBlinkerImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Indicators) == 1 ? 1f : 0f, 0f, false);
                if (_globalTelemetryService.TryGetValue(TelemetryId.Indicators, out value))
                    telemetryDescriptor.RightBlinkerImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Indicators) == 2 ? 1f : 0f, 0f, false);
            }
            // Each beam image lights for any nonzero value. It changes only while its key is
            // present; a missing key leaves the last alpha in place.
            if (telemetryDescriptor.DippedBeamImage != null && telemetryDescriptor.MainBeamImage != null)
            {
                if (_globalTelemetryService.TryGetValue(TelemetryId.DipLights, out value))
                    telemetryDescriptor.DippedBeamImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.DipLights) != 0 ? 1f : 0f, 0f, false);

                if (_globalTelemetryService.TryGetValue(TelemetryId.HighBeam, out value))
                    telemetryDescriptor.MainBeamImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HighBeam) != 0 ? 1f : 0f, 0f, false);
            }

            //Cada tipo de telemetria es un panel distinto en el prefab
            if (telemetryDescriptor.CarPanel.Available)
                LoadCarTelemetry();
            else if (telemetryDescriptor.TruckPanel.Available)
                LoadTruckTelemetry();
            else if (telemetryDescriptor.BusPanel.Available)
                LoadBusTelemetry();
            else if (telemetryDescriptor.SnowplowPanel.Available)
                LoadSnowplowTelemetry();
            else if (telemetryDescriptor.MotorbikePanel.Available)
                LoadMotorbikeTelemetry();
            else if (telemetryDescriptor.PickupPanel.Available)
                LoadPickupTelemetry();
            else if (telemetryDescriptor.MineSimPanel.Available)
                LoadMineSimTelemetry();
            else if (telemetryDescriptor.MaqSimExcavatorPanel.Available)
                LoadMaqSimExcavatorTelemetry();
            else if (telemetryDescriptor.MaqSimDumperPanel.Available)
                LoadMaqSimDumperTelemetry();
            else if (telemetryDescriptor.LogSimPanel.Available)
                LoadLogSimTelemetry();
        }

        /// <summary>
        /// ESP and ASR use three states: 0 shows the plain image, 2 shows the running image, and
        /// other values show neither. ABS lights only when its value is 0. None of these keys are
        /// checked with TryGetValue first.
        /// </summary>
        private void LoadOnboardTechnologiesTelemetry(HDES_PI_VehicleTelemetry.OnboardTechnologies indicators)
        {
            indicators.ESPImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Esp) == 0 ? 1f : 0f, 0f, false);
            indicators.ESPRunningImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Esp) == 2 ? 1f : 0f, 0f, false);

            indicators.ABSImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Abs) != 0 ? 0f : 1f, 0f, false);

            indicators.ASRImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Asr) == 0 ? 1f : 0f, 0f, false);
            indicators.ASRRunningImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Asr) == 2 ? 1f : 0f, 0f, false);
        }
        
        /// <summary>
        /// Fills a shared slider group. The steering slider gets the raw steer value returned by
        /// CalculateDegreeRotationValue, which also writes the degree text. The RPM slider update
        /// sits inside the RpmNormalized presence check. SpeedSlider is written with no null check,
        /// so every MainSliders group needs one.
        /// </summary>
        private void LoadMainSlidersTelemetry(HDES_PI_VehicleTelemetry.MainSliders indicators)
        {
            if (indicators.DegreeRotationSlider != null)
                indicators.DegreeRotationSlider.value = CalculateDegreeRotationValue(indicators.DegreeRotationText);

            if (_globalTelemetryService.TryGetValue(TelemetryId.RpmNormalized, out value))
            if (indicators.RPMSlider != null)
                indicators.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);

            if (_globalTelemetryService.TryGetValue(TelemetryId.MotorRotation, out value))
                if (indicators.RPMValueText != null)
                    indicators.RPMValueText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.MotorRotation)));

            // The speed slider takes the normalized velocity, while the text prints the plain
            // Velocity value with two decimals.
            indicators.SpeedSlider.value = _globalTelemetryService.GetValue(TelemetryId.VelocityNormalized);
            if (indicators.SpeedValueText != null)
            indicators.SpeedValueText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.Velocity)));
        }

        /// <summary>
        /// Reads all six keys directly. The belt lamp is inverted: it lights when the Belt value is
        /// 0.
        /// </summary>
        private void LoadBasicIndicatorsTelemetry(HDES_PI_VehicleTelemetry.MainIndicators indicators)
        {
            indicators.WarningImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WarningLights) != 0 ? 1f : 0f, 0f, false);
            indicators.PositionBeamImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.PositionLights) != 0? 1f : 0f, 0f, false);
            indicators.FrontFogImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FrontFogLights) != 0 ? 1f : 0f, 0f, false);
            indicators.BeltImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Belt) != 0 ? 0f : 1f, 0f, false);

            indicators.BrakeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HandBrake) != 0 ? 1f : 0f, 0f, false);
            indicators.WiperImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WindshieldWipers) != 0 ? 1f : 0f, 0f, false);
        }
        /// <summary>
        /// MineSim variant. The warning and hand-brake lamps change only when their keys are
        /// present, while belt (lit at 0) and wiper are read on every call.
        /// </summary>
        private void LoadBasicMSIndicatorsTelemetry(HDES_PI_VehicleTelemetry.MainMSIndicators indicators)
        {
            if (_globalTelemetryService.TryGetValue(TelemetryId.WarningLights, out value))
                indicators.WarningImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WarningLights) != 0 ? 1f : 0f, 0f, false);
            indicators.BeltImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Belt) != 0 ? 0f : 1f, 0f, false);
            if (_globalTelemetryService.TryGetValue(TelemetryId.HandBrake, out value))
                indicators.BrakeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HandBrake) != 0 ? 1f : 0f, 0f, false);
            indicators.WiperImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WindshieldWipers) != 0 ? 1f : 0f, 0f, false);
         }

        /// <summary>
        /// Snaps every basic lamp of the given group to alpha 0. InitializationIndicators calls it
        /// for the car, truck, bus, snowplow and pickup panels.
        /// </summary>
        private void LoadInitialBasicIndicatorsTelemetry(HDES_PI_VehicleTelemetry.MainIndicators indicators)
        {
            indicators.WiperImage.CrossFadeAlpha(0f, 0, false);
            indicators.WarningImage.CrossFadeAlpha(0f, 0, false);
            indicators.PositionBeamImage.CrossFadeAlpha(0f, 0, false);
            indicators.FrontFogImage.CrossFadeAlpha(0f, 0, false);
            indicators.BrakeImage.CrossFadeAlpha(0f, 0, false);
            indicators.BeltImage.CrossFadeAlpha(0f, 0, false);
        }

        /// <summary>
        /// Snaps all five onboard-technology images of the group to alpha 0, the hidden state
        /// before the first frame.
        /// </summary>
        private void LoadInitialOnboardTechnologiesTelemetry(HDES_PI_VehicleTelemetry.OnboardTechnologies indicators)
        {
            indicators.ESPImage.CrossFadeAlpha(0f, 0, false);
            indicators.ESPRunningImage.CrossFadeAlpha(0f, 0, false);
            indicators.ABSImage.CrossFadeAlpha(0f, 0, false);
            indicators.ASRImage.CrossFadeAlpha(0f, 0, false);
            indicators.ASRRunningImage.CrossFadeAlpha(0f, 0, false);
        }

        /// <summary>
        /// Snowplow: prints the retarder with default float formatting, then drives the shovel
        /// height, shovel angles, salt amount and three state lamps.
        /// </summary>
        private void LoadSnowplowTelemetry()
        {
            telemetryDescriptor.SnowplowPanel.RetarderText.text = _globalTelemetryService.GetValue(TelemetryId.Retarder).ToString();

            LoadBasicIndicatorsTelemetry(telemetryDescriptor.SnowplowPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.SnowplowPanel.OnboardTechnologiesImages);

            telemetryDescriptor.SnowplowPanel.ShovelHeightSlider.value = _globalTelemetryService.GetValue(TelemetryId.ShovelHeight);
            // A negative shovel height shows as 0.00 in the text, while the slider still gets the
            // raw value.
            telemetryDescriptor.SnowplowPanel.ShovelHeightText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.ShovelHeight) < 0 ? 0 : _globalTelemetryService.GetValue(TelemetryId.ShovelHeight)));

            telemetryDescriptor.SnowplowPanel.TurningShovel1Slider.value = _globalTelemetryService.GetValue(TelemetryId.LeftShovelAngle);
            telemetryDescriptor.SnowplowPanel.TurningShovel1Text.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.LeftShovelAngle)));

            // When a second shovel slider exists, the first text is rewritten as left/right with
            // one decimal each, replacing the two-decimal text set just above. For example, 12.34
            // and -5.67 give "12.3/-5.7".
            if (ObjectUtil.IsNotNull(telemetryDescriptor.SnowplowPanel.TurningShovel2Slider))
            {
                telemetryDescriptor.SnowplowPanel.TurningShovel2Slider.value = _globalTelemetryService.GetValue(TelemetryId.RightShovelAngle);
                telemetryDescriptor.SnowplowPanel.TurningShovel1Text.text = String.Format("{0:0.0}", (_globalTelemetryService.GetValue(TelemetryId.LeftShovelAngle))) + "/" + String.Format("{0:0.0}", (_globalTelemetryService.GetValue(TelemetryId.RightShovelAngle)));
            }

            telemetryDescriptor.SnowplowPanel.SaltSpreaderSlider.value = _globalTelemetryService.GetValue(TelemetryId.AmountOfSalt);
            telemetryDescriptor.SnowplowPanel.SaltSpreaderText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.AmountOfSalt)));

            telemetryDescriptor.SnowplowPanel.BeaconLightImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.RotaryLight) != 0 ? 1f : 0f, 0, false);
            telemetryDescriptor.SnowplowPanel.FloatingModeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FloatingMode) != 0 ? 1f : 0f, 0, false);
            telemetryDescriptor.SnowplowPanel.SpreaderSystemImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.SaltSpread) != 0 ? 1f : 0f, 0, false);
        }

        /// <summary>
        /// Truck: the box image fades over 0.4 seconds instead of snapping; all other lamps change
        /// instantly.
        /// </summary>
        private void LoadTruckTelemetry()
        {
            telemetryDescriptor.TruckPanel.OpenningBoxImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.TrailerDoor) != 0 ? 1f : 0f, 0.4f, false);
            telemetryDescriptor.TruckPanel.RetarderText.text = _globalTelemetryService.GetValue(TelemetryId.Retarder).ToString();
            telemetryDescriptor.TruckPanel.DifferentialLockImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.DifferentialLock) != 0 ? 1f : 0f, 0, false);

            LoadBasicIndicatorsTelemetry(telemetryDescriptor.TruckPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.TruckPanel.OnboardTechnologiesImages);
            LoadMainSlidersTelemetry(telemetryDescriptor.TruckPanel.BasicSliders);
        }

        /// <summary>
        /// Bus: the door lamp lights when either the front-door or the back-doors value is nonzero.
        /// </summary>
        private void LoadBusTelemetry()
        {
            telemetryDescriptor.BusPanel.DoorImage.CrossFadeAlpha((_globalTelemetryService.GetValue(TelemetryId.BusFrontDoor) != 0 || _globalTelemetryService.GetValue(TelemetryId.BusBackDoors) != 0) ? 1f : 0f, 0, false);
            telemetryDescriptor.BusPanel.RetarderText.text = _globalTelemetryService.GetValue(TelemetryId.Retarder).ToString();
            telemetryDescriptor.BusPanel.RampImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.ExtendedRamp) != 0 ? 1f : 0f, 0, false);

            LoadBasicIndicatorsTelemetry(telemetryDescriptor.BusPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.BusPanel.OnboardTechnologiesImages);
            LoadMainSlidersTelemetry(telemetryDescriptor.BusPanel.BasicSliders);
        }

        /// <summary>
        /// Car panel. When HasPickupFunctions is set it also drives the four-wheel-drive images
        /// stored on PickupPanel, matching the setup in InitializationIndicators.
        /// </summary>
        private void LoadCarTelemetry()
        {
            LoadBasicIndicatorsTelemetry(telemetryDescriptor.CarPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.CarPanel.OnboardTechnologiesImages);
            LoadMainSlidersTelemetry(telemetryDescriptor.CarPanel.BasicSliders);

            if (telemetryDescriptor.CarPanel.HasPickupFunctions)
            {
                telemetryDescriptor.PickupPanel.TwoH.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.TwoH) != 0 ? 1f : 0f, 0, false);
                telemetryDescriptor.PickupPanel.FourH.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FourH) != 0 ? 1f : 0f, 0, false);
                telemetryDescriptor.PickupPanel.FourL.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FourL) != 0 ? 1f : 0f, 0, false);
                telemetryDescriptor.PickupPanel.DifferentialBlock.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.DifferentialLock) != 0 ? 1f : 0f, 0, false);
            }
        }

        /// <summary>
        /// Motorbike: the gear is cast to int, so any GearShift strictly between -1 and 1 counts as
        /// neutral and fades that lamp in over 0.4 seconds. ABS and ASR follow the same rules as
        /// LoadOnboardTechnologiesTelemetry.
        /// </summary>
        private void LoadMotorbikeTelemetry()
        {
            LoadMainSlidersTelemetry(telemetryDescriptor.MotorbikePanel.BasicSliders);
            telemetryDescriptor.MotorbikePanel.NeutralImage.CrossFadeAlpha((int)_globalTelemetryService.GetValue(TelemetryId.GearShift) == 0 ? 1 : 0, 0.4f, false);
            telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ABSImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Abs) != 0 ? 0f : 1, 0, false);
            telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ASRImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Asr) == 0 ? 1 : 0, 0, false);
            telemetryDescriptor.MotorbikePanel.OnboardTechnologiesImages.ASRRunningImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Asr) == 2 ? 1 : 0, 0, false);
        }

        /// <summary>
        /// Pickup has its own RPM slider and text, 4x4 lamps, and roll and pitch sliders with
        /// degree texts. Unlike LoadMainSlidersTelemetry, none of these are presence-checked or
        /// null-checked.
        /// </summary>
        private void LoadPickupTelemetry()
        {
            LoadBasicIndicatorsTelemetry(telemetryDescriptor.PickupPanel.BasicIndicatorsImages);
            LoadOnboardTechnologiesTelemetry(telemetryDescriptor.PickupPanel.OnboardTechnologiesImages);
            telemetryDescriptor.PickupPanel.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);
            telemetryDescriptor.PickupPanel.RPMValueText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.MotorRotation)));
            telemetryDescriptor.PickupPanel.RotaryLight.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.RotaryLight) != 0 ? 1f : 0f, 0, false);
            telemetryDescriptor.PickupPanel.TwoH.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.TwoH) != 0 ? 1f : 0f, 0, false);
            telemetryDescriptor.PickupPanel.FourH.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FourH) != 0 ? 1f : 0f, 0, false);
            telemetryDescriptor.PickupPanel.FourL.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FourL) != 0 ? 1f : 0f, 0, false);
            telemetryDescriptor.PickupPanel.DifferentialBlock.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.DifferentialLock) != 0 ? 1f : 0f, 0, false);

            telemetryDescriptor.PickupPanel.Rolling.value = _globalTelemetryService.GetValue(TelemetryId.Rolling);
            telemetryDescriptor.PickupPanel.RollingValueText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.Rolling))) + "º";

            telemetryDescriptor.PickupPanel.Pitching.value = _globalTelemetryService.GetValue(TelemetryId.Pitching);
            telemetryDescriptor.PickupPanel.PitchingValueText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.Pitching))) + "º";

        }

        /// <summary>
        /// The retarder text changes only while the HandBrake key is present. It then prints the
        /// Retarder value, or "--" when that key is absent.
        /// </summary>
        private void LoadMineSimTelemetry()
        {
            if (_globalTelemetryService.TryGetValue(TelemetryId.HandBrake, out value))
                telemetryDescriptor.MineSimPanel.RetarderText.text = _globalTelemetryService.TryGetValue(TelemetryId.Retarder, out value) ? value.ToString() : "--";

            LoadBasicMSIndicatorsTelemetry(telemetryDescriptor.MineSimPanel.BasicIndicatorsImages);
            LoadMainSlidersTelemetry(telemetryDescriptor.MineSimPanel.BasicSliders);
        }
        void LoadMaqSimTelemetry()
        {
        }

        void LoadBasicMQIndicatorsTelemetry()
        {
        }

        /// <summary>
        /// Excavator. Several lamps receive the raw telemetry value as their alpha, so 0 hides, 1
        /// shows and a fraction shows partly. The rabbit image is the on/off inverse of turtle
        /// mode, and the belt lamp lights at 0.
        /// </summary>
        private void LoadMaqSimExcavatorTelemetry()
        {
            _excavatorDescriptorElements.BeltImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Belt) != 0 ? 0f : 1, 0f, false);
            _excavatorDescriptorElements.RabbitImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.TurtleMode) != 0 ? 0f : 1, 0f, false);
            _excavatorDescriptorElements.TurtleModeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.TurtleMode), 0f, false);
            _excavatorDescriptorElements.WorkLightsImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FrontWorkLights), 0f, false);
            _excavatorDescriptorElements.OverRunImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.IdleMode), 0f, false);
            _excavatorDescriptorElements.HeavyLoadImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HeavyLoadMode), 0f, false);
            
            // Mode activation: P, E, HP (buttons)
            VehicleDynamics.HydraulicRPMControl.Mode currentPowerMode = (VehicleDynamics.HydraulicRPMControl.Mode) _globalTelemetryService.GetValue(TelemetryId.PowerMode);
            // One power-mode image lights for each of the three known modes. A value outside them
            // matches no case and leaves all three images as the previous frame set them.
            switch (currentPowerMode)
            {
                case VehicleDynamics.HydraulicRPMControl.Mode.POWER:   
                    _excavatorDescriptorElements.PowerModePImage.CrossFadeAlpha(1f, 0, false);
                    _excavatorDescriptorElements.PowerModeEImage.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.PowerModeHPImage.CrossFadeAlpha(0f, 0, false);
                    break;

                case VehicleDynamics.HydraulicRPMControl.Mode.ECO:
                    _excavatorDescriptorElements.PowerModePImage.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.PowerModeEImage.CrossFadeAlpha(1, 0, false);
                    _excavatorDescriptorElements.PowerModeHPImage.CrossFadeAlpha(0f, 0, false);
                    break;
                    
                case VehicleDynamics.HydraulicRPMControl.Mode.HIGH_POWER:
                    _excavatorDescriptorElements.PowerModePImage.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.PowerModeEImage.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.PowerModeHPImage.CrossFadeAlpha(1, 0, false);
                    break;
            }
            

            // The aguilon image is optional; its alpha is the raw AguilonMode value.
            if (_excavatorDescriptorElements.AguilonImage != null)
                _excavatorDescriptorElements.AguilonImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.AguilonMode), 0f, false);


            // Mode activation priorities: 1, 2, 3 (buttons)
            VehicleDynamics.ExcavatorPriorityModes.Mode currentPriorityMode = (VehicleDynamics.ExcavatorPriorityModes.Mode)_globalTelemetryService.GetValue(TelemetryId.PriorityMode);
            // Same one-of-three pattern for the priority modes N1 to N3; any other value leaves
            // the images unchanged.
            switch (currentPriorityMode)
            {
                case VehicleDynamics.ExcavatorPriorityModes.Mode.N1:
                    _excavatorDescriptorElements.Priority1Image.CrossFadeAlpha(1f, 0, false);
                    _excavatorDescriptorElements.Priority2Image.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.Priority3Image.CrossFadeAlpha(0f, 0, false);
                    break;

                case VehicleDynamics.ExcavatorPriorityModes.Mode.N2:
                    _excavatorDescriptorElements.Priority1Image.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.Priority2Image.CrossFadeAlpha(1, 0, false);
                    _excavatorDescriptorElements.Priority3Image.CrossFadeAlpha(0f, 0, false);
                    break;

                case VehicleDynamics.ExcavatorPriorityModes.Mode.N3:
                    _excavatorDescriptorElements.Priority1Image.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.Priority2Image.CrossFadeAlpha(0f, 0, false);
                    _excavatorDescriptorElements.Priority3Image.CrossFadeAlpha(1, 0, false);
                    break;
            }
            


            // RPM slider and text update only while their keys are present, and otherwise keep
            // their last value.
            if (_globalTelemetryService.TryGetValue(TelemetryId.RpmNormalized, out value))
                _excavatorDescriptorElements.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);

            if (_globalTelemetryService.TryGetValue(TelemetryId.MotorRotation, out value))
                _excavatorDescriptorElements.RPMValueText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.MotorRotation)));

            // Smooths the slider by moving 20% toward the normalized speed each frame; for
            // example, 0.5 heading toward 1.0 becomes 0.6.
            _excavatorDescriptorElements.SpeedSlider.value = Mathf.Lerp(_excavatorDescriptorElements.SpeedSlider.value, _globalTelemetryService.GetValue(TelemetryId.VelocityNormalized), 0.2f);
            float normalizedSpeed = _globalTelemetryService.GetValue(TelemetryId.VelocityNormalized); // m/s

            // The text shows the smoothed speed, not the raw reading, so it lags sudden changes by
            // a few frames.
            float currentSpeed = Mathf.Lerp(lastVelocity, _globalTelemetryService.GetValue(TelemetryId.Velocity), 0.2f); // m/s
            _excavatorDescriptorElements.SpeedValueText.text = String.Format("{0:0.00}", (currentSpeed));
            lastVelocity = currentSpeed;

            // LoadLevel is multiplied by 100 and truncated, so 0.456 shows as "45 %".
            int compensatedLoadLevel = (int)(100 * _globalTelemetryService.GetValue(TelemetryId.LoadLevel));
            _excavatorDescriptorElements.LoadValueText.text = String.Format("{0}", compensatedLoadLevel + " %");

            // SandUnloaded is truncated to a whole number before the t suffix is added.
            int unloadedTons = (int)_globalTelemetryService.GetValue(TelemetryId.SandUnloaded);
            _excavatorDescriptorElements.UnloadValueText.text = String.Format("{0}", unloadedTons + " t");
            

            //Comprueba qué tipo de excavadora utiliza la telemetría
            if (_excavatorDescriptorElements.loadingShovel.Available)
                LoadingShovelTelemetry();
            else if (_excavatorDescriptorElements.backhoe.Available)
                BackhoeTelemetry();
        }

        /// <summary>
        /// Loading-shovel gauges: swing angle, boom, stick and both bucket rotations, bucket
        /// opening, and three measurement indicators that follow reference transforms and are
        /// converted to centimetres.
        /// </summary>
        private void LoadingShovelTelemetry()
        {
            // Converts swing to degrees from the part returned by MathUtils.GetDecimalPart.
            // Non-negative parts scale by 360 and negative ones wrap: 0.25 gives 90 and -0.25
            // gives 0.75 × 360 = 270. The top-view image turns by the negated angle.
            float BLSwingPosition = MathUtils.GetDecimalPart(_globalTelemetryService.GetValue(TelemetryId.BLSwingPosition), 2);
            float degreesRotation = BLSwingPosition >= 0 ? 360 * BLSwingPosition : (1 + BLSwingPosition) * 360;
            int compensatedDegreeRotation = (int)degreesRotation;
            _excavatorDescriptorElements.loadingShovel.RotationDegreesValueText.text = String.Format("{0}", compensatedDegreeRotation + " º");

            _excavatorDescriptorElements.loadingShovel.HighViewRotationImage.rectTransform.localEulerAngles = Vector3.forward * (-1 * degreesRotation);

            // Boom, stick and rear-bucket values go through MathUtils.Scale from 0–1 into the
            // panel's min/max rotation bounds, then become Z rotations of their images.
            float newBoomPosition = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBoomPosition), 0, 1, _excavatorDescriptorElements.loadingShovel.BoomRotationMinValue,
                _excavatorDescriptorElements.loadingShovel.BoomRotationMaxValue);
            _excavatorDescriptorElements.loadingShovel.PlumeImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * newBoomPosition);

            float newArmPosition = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLStickPosition), 0, 1, _excavatorDescriptorElements.loadingShovel.ArmRotationMinValue,
                _excavatorDescriptorElements.loadingShovel.ArmRotationMaxValue);
            _excavatorDescriptorElements.loadingShovel.ArmImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * newArmPosition);

            float newRearBucketPosition = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBucketPosition), 0, 1, _excavatorDescriptorElements.loadingShovel.RearBucketRotationMinValue,
                _excavatorDescriptorElements.loadingShovel.RearBucketRotationMaxValue);
            _excavatorDescriptorElements.loadingShovel.RearBucketImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * newRearBucketPosition);

            // Bucket opening is shown as value × 270, truncated; 0.5 shows "135 cm". The label's
            // world rotation is reset so it stays upright while its parents rotate.
            int compensatedBucketAperture = (int)(_globalTelemetryService.GetValue(TelemetryId.BucketOpening) * 270);
            _excavatorDescriptorElements.loadingShovel.BucketOpeningValueText.text = String.Format("{0}", compensatedBucketAperture + " cm");
            _excavatorDescriptorElements.loadingShovel.BucketOpeningValueText.rectTransform.rotation = Quaternion.identity;

            // The front bucket image rotates with the same BucketOpening value, scaled into its
            // own min/max bounds.
            float newFrontBucketPosition = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BucketOpening), 0, 1, _excavatorDescriptorElements.loadingShovel.BucketOpeningMinValue,
                _excavatorDescriptorElements.loadingShovel.BucketOpeningMaxValue);
            _excavatorDescriptorElements.loadingShovel.FrontBucketImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * newFrontBucketPosition);

            //Coloca en los indicadores que apunten a la misma Y que las referencias de las que heredan el valor (posiciones mas alta y mas baja del cucharón)
            Vector3 indicatorPosition = Vector3.one;
            // Captured before any indicator moves. It gives the y for the highest-point indicator
            // and the x for the length indicator.
            Vector3 highestBucketReferencePosition = _excavatorDescriptorElements.loadingShovel.BucketHighestPointReference.position;

            // Each indicator keeps one world axis of its own and copies the other from a reference
            // transform; z is set to 0 once and carries over in the reused vector. The indicators
            // must move before their anchoredPosition is read further down.
            RectTransform BucketLowestPointIndicatorRectTransform = _excavatorDescriptorElements.loadingShovel.BucketLowestPointIndicator.rectTransform;
            indicatorPosition.x = BucketLowestPointIndicatorRectTransform.position.x;
            indicatorPosition.y = _excavatorDescriptorElements.loadingShovel.BucketLowestPointReference.position.y;
            indicatorPosition.z = 0;
            BucketLowestPointIndicatorRectTransform.position = indicatorPosition;

            RectTransform BucketHighestPointIndicatorRectTransform = _excavatorDescriptorElements.loadingShovel.BucketHighestPointIndicator.rectTransform;
            indicatorPosition.x = BucketHighestPointIndicatorRectTransform.position.x;
            indicatorPosition.y = highestBucketReferencePosition.y;
            BucketHighestPointIndicatorRectTransform.position = indicatorPosition;

            RectTransform LengthIndicatorRectTransform = _excavatorDescriptorElements.loadingShovel.LengthIndicator.rectTransform;
            indicatorPosition.x = highestBucketReferencePosition.x;
            indicatorPosition.y = LengthIndicatorRectTransform.position.y;
            LengthIndicatorRectTransform.position = indicatorPosition;
            
            // El valor del cucharón aumenta en la medida en que este es negativo
            float bucketHighestPointValue = MathUtils.Scale(BucketHighestPointIndicatorRectTransform.anchoredPosition.y, _excavatorDescriptorElements.loadingShovel.BucketHighestPointMinValue,
                _excavatorDescriptorElements.loadingShovel.BucketHighestPointMaxValue, _excavatorDescriptorElements.loadingShovel.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.loadingShovel.BucketHighestHeightInSpecifications);
            // The scaled height is clamped to the specification range, then truncated to whole
            // centimetres for the text.
            bucketHighestPointValue = Mathf.Clamp(bucketHighestPointValue, _excavatorDescriptorElements.loadingShovel.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.loadingShovel.BucketHighestHeightInSpecifications);
            _excavatorDescriptorElements.loadingShovel.BucketHighestPointValueText.text = String.Format("{0}", (int)bucketHighestPointValue + " cm");

            // El valor del cucharón disminuye en la medida en que este es positivo
            float bucketLowestPointValue = MathUtils.Scale(BucketLowestPointIndicatorRectTransform.anchoredPosition.y, _excavatorDescriptorElements.loadingShovel.BucketHighestPointMinValue,
                _excavatorDescriptorElements.loadingShovel.BucketHighestPointMaxValue, _excavatorDescriptorElements.loadingShovel.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.loadingShovel.BucketHighestHeightInSpecifications);
            // Same clamp and truncation for the lowest point, using the same input bounds as the
            // highest point.
            bucketLowestPointValue = Mathf.Clamp(bucketLowestPointValue, _excavatorDescriptorElements.loadingShovel.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.loadingShovel.BucketHighestHeightInSpecifications);
            _excavatorDescriptorElements.loadingShovel.BucketLowestPointValueText.text = String.Format("{0}", (int)bucketLowestPointValue + " cm");

            // Arm reach comes from the length indicator's anchored x, scaled from
            // LengthMin..LengthMax into 0..MaxArmLenghtInSpecifications, and is truncated but not
            // clamped.
            float armLenghtValue = MathUtils.Scale(LengthIndicatorRectTransform.anchoredPosition.x, _excavatorDescriptorElements.loadingShovel.LengthMinValue, _excavatorDescriptorElements.loadingShovel.LengthMaxValue,
                0, _excavatorDescriptorElements.loadingShovel.MaxArmLenghtInSpecifications);
            _excavatorDescriptorElements.loadingShovel.LengthValueText.text = String.Format("{0}", (int)armLenghtValue + " cm");
        }

        /// <summary>
        /// Backhoe gauges follow the same flow as LoadingShovelTelemetry on the backhoe group.
        /// There is no bucket-opening gauge, and the bucket image uses BucketRotationMin/Max.
        /// </summary>
        private void BackhoeTelemetry()
        {
            float BLSwingPosition = MathUtils.GetDecimalPart(_globalTelemetryService.GetValue(TelemetryId.BLSwingPosition), 2);
            float degreesRotation = BLSwingPosition >= 0 ? 360 * BLSwingPosition : (1 + BLSwingPosition) * 360;
            int compensatedDegreeRotation = (int)degreesRotation;
            _excavatorDescriptorElements.backhoe.RotationDegreesValueText.text = String.Format("{0}", compensatedDegreeRotation + " º");

            _excavatorDescriptorElements.backhoe.HighViewRotationImage.rectTransform.localEulerAngles = Vector3.forward * (-1 * degreesRotation);

            float newBoomPosition = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBoomPosition), 0, 1, _excavatorDescriptorElements.backhoe.BoomRotationMinValue, _excavatorDescriptorElements.backhoe.BoomRotationMaxValue);
            _excavatorDescriptorElements.backhoe.PlumeImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * newBoomPosition);

            float newArmPosition = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLStickPosition), 0, 1, _excavatorDescriptorElements.backhoe.ArmRotationMinValue, _excavatorDescriptorElements.backhoe.ArmRotationMaxValue);
            _excavatorDescriptorElements.backhoe.ArmImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * newArmPosition);

            float newRearBucketPosition = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBucketPosition), 0, 1, _excavatorDescriptorElements.backhoe.BucketRotationMinValue, _excavatorDescriptorElements.backhoe.BucketRotationMaxValue);
            _excavatorDescriptorElements.backhoe.RearBucketImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * newRearBucketPosition);
            
            //Coloca en los indicadores que apunten a la misma Y que las referencias de las que heredan el valor (posiciones mas alta y mas baja del cucharón)
            Vector3 indicatorPosition = Vector3.one;
            // Read before the indicators move, as in the loading shovel. It supplies the highest
            // indicator's y and the length indicator's x.
            Vector3 highestBucketReferencePosition =_excavatorDescriptorElements.backhoe.BucketHighestPointReference.position;

            RectTransform BucketLowestPointIndicatorRectTransform = _excavatorDescriptorElements.backhoe.BucketLowestPointIndicator.rectTransform;
            indicatorPosition.x = BucketLowestPointIndicatorRectTransform.position.x;
            indicatorPosition.y = _excavatorDescriptorElements.backhoe.BucketLowestPointReference.position.y;
            indicatorPosition.z = 0;
            BucketLowestPointIndicatorRectTransform.position = indicatorPosition;

            RectTransform BucketHighestPointIndicatorRectTransform = _excavatorDescriptorElements.backhoe.BucketHighestPointIndicator.rectTransform;
            indicatorPosition.x = BucketHighestPointIndicatorRectTransform.position.x;
            indicatorPosition.y = highestBucketReferencePosition.y;
            BucketHighestPointIndicatorRectTransform.position = indicatorPosition;

            RectTransform LengthIndicatorRectTransform = _excavatorDescriptorElements.backhoe.LengthIndicator.rectTransform;
            indicatorPosition.x = highestBucketReferencePosition.x;
            indicatorPosition.y = LengthIndicatorRectTransform.position.y;
            LengthIndicatorRectTransform.position = indicatorPosition;

            // El valor del cucharón aumenta en la medida en que este es negativo
            float bucketHighestPointValue = MathUtils.Scale(BucketHighestPointIndicatorRectTransform.anchoredPosition.y, _excavatorDescriptorElements.backhoe.BucketHighestPointMinValue,
                _excavatorDescriptorElements.backhoe.BucketHighestPointMaxValue, _excavatorDescriptorElements.backhoe.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.backhoe.BucketHighestHeightInSpecifications);
            // Highest and lowest values are clamped to the specification range before truncation
            // to centimetres.
            bucketHighestPointValue = Mathf.Clamp(bucketHighestPointValue, _excavatorDescriptorElements.backhoe.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.backhoe.BucketHighestHeightInSpecifications);
            _excavatorDescriptorElements.backhoe.BucketHighestPointValueText.text = String.Format("{0}", (int)bucketHighestPointValue + " cm");

            // El valor del cucharón disminuye en la medida en que este es positivo
            float bucketLowestPointValue = MathUtils.Scale(BucketLowestPointIndicatorRectTransform.anchoredPosition.y, _excavatorDescriptorElements.backhoe.BucketHighestPointMinValue,
                _excavatorDescriptorElements.backhoe.BucketHighestPointMaxValue, _excavatorDescriptorElements.backhoe.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.backhoe.BucketHighestHeightInSpecifications);
            bucketLowestPointValue = Mathf.Clamp(bucketLowestPointValue, _excavatorDescriptorElements.backhoe.BucketLowestHeightInSpecifications,
                _excavatorDescriptorElements.backhoe.BucketHighestHeightInSpecifications);
            _excavatorDescriptorElements.backhoe.BucketLowestPointValueText.text = String.Format("{0}", (int)bucketLowestPointValue + " cm");

            float armLenghtValue = MathUtils.Scale(LengthIndicatorRectTransform.anchoredPosition.x, _excavatorDescriptorElements.backhoe.LengthMinValue, _excavatorDescriptorElements.backhoe.LengthMaxValue, 0,
                _excavatorDescriptorElements.backhoe.MaxArmLenghtInSpecifications);
            // Reach is clamped to 0..MaxArmLenghtInSpecifications and, unlike the loading shovel,
            // concatenated without truncation, so decimals can appear in the text.
            armLenghtValue = Mathf.Clamp(armLenghtValue, 0, _excavatorDescriptorElements.backhoe.MaxArmLenghtInSpecifications);
            _excavatorDescriptorElements.backhoe.LengthValueText.text = String.Format("{0}", armLenghtValue + " cm");
        }

        /// <summary>
        /// Dumper panel: tipping lamp and gauge, raw-alpha lamps, auto-speed lamps, gear letter,
        /// RPM, speed, cargo totals, and a bucket-height indicator sized from per-vehicle
        /// specifications.
        /// </summary>
        private void LoadMaqSimDumperTelemetry()
        {
            // DumpPosition drives the lamp, lit for any nonzero tipping, and further down the
            // side-view rotation and the degree text.
            float BucketTipping = _globalTelemetryService.GetValue(TelemetryId.DumpPosition);
            telemetryDescriptor.MaqSimDumperPanel.BucketUpImage.CrossFadeAlpha(BucketTipping != 0 ? 1f : 0f, 0f, false);

            telemetryDescriptor.MaqSimDumperPanel.BeltImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Belt) != 0 ? 0f : 1, 0f, false);
            // These lamps take the raw telemetry value as alpha, so values between 0 and 1 show a
            // partly lit lamp.
            telemetryDescriptor.MaqSimDumperPanel.ParkingBrakeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HandBrake), 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.LoadingBrakeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.LoadDumpBrake), 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.GrillDryerImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.GrillsDrying), 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.SpeedLimitImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.SpeedLimiter), 0f, false);

            // The float is cast to AutoSpeedMode. Retarder and Cruise each light their own image,
            // and any other mode hides both.
            VehiclePhysics.Specialized.VPDieselElectricController.AutoSpeedMode autoSpeedMode = (VehiclePhysics.Specialized.VPDieselElectricController.AutoSpeedMode)_globalTelemetryService.GetValue(TelemetryId.AutoSpeedMode);
            telemetryDescriptor.MaqSimDumperPanel.AutoRetarderImage.CrossFadeAlpha(autoSpeedMode == VehiclePhysics.Specialized.VPDieselElectricController.AutoSpeedMode.Retarder ? 1f : 0f, 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.CruiseSpeedImage.CrossFadeAlpha(autoSpeedMode == VehiclePhysics.Specialized.VPDieselElectricController.AutoSpeedMode.Cruise ? 1f : 0f, 0f, false);

            /*Face Lights o Main Beam*/
            bool FrontLights = _globalTelemetryService.GetValue(TelemetryId.FrontWorkLights) > 0 || _globalTelemetryService.GetValue(TelemetryId.DipLights) > 0;
            // The work-lights lamp lights when either the front work lights or the dipped lights
            // exceed 0.
            telemetryDescriptor.MaqSimDumperPanel.WorkLightsImage.CrossFadeAlpha(FrontLights ? 1f : 0f, 0f, false);
            telemetryDescriptor.MaqSimDumperPanel.WarningImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WarningLights), 0f, false);

            // Gear 4 shows as "F"; other values print the GearboxAutomaticGear member name, or the
            // number itself when no member has that value. GearText is written here without the
            // null check LoadTelemetry uses.
            int automaticGear = (int)_globalTelemetryService.GetValue(TelemetryId.AutomaticGear);
            telemetryDescriptor.GearText.text = automaticGear == 4 ? "F" : ((VehicleDynamics.GearboxAutomaticGear)automaticGear).ToString();

            if (_globalTelemetryService.TryGetValue(TelemetryId.RpmNormalized, out value))
                telemetryDescriptor.MaqSimDumperPanel.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);

            if (_globalTelemetryService.TryGetValue(TelemetryId.MotorRotation, out value))
                telemetryDescriptor.MaqSimDumperPanel.RPMValueText.text = String.Format("{0:0.00}", (_globalTelemetryService.GetValue(TelemetryId.MotorRotation)));

            float normalizedSpeed = _globalTelemetryService.GetValue(TelemetryId.VelocityNormalized); // m/s
            float currentSpeed = _globalTelemetryService.GetValue(TelemetryId.Velocity); // m/s
            telemetryDescriptor.MaqSimDumperPanel.SpeedSlider.value = normalizedSpeed;
            telemetryDescriptor.MaqSimDumperPanel.SpeedValueText.text = String.Format("{0:0.00}", (currentSpeed)); // km/h

            // CargoInVehicle is divided by 1000 and truncated, so 12500 shows "12 t";
            // CargoUnloaded is only truncated.
            int unCompensatedCurrentLoad = (int)(.001 * _globalTelemetryService.GetValue(TelemetryId.CargoInVehicle));
            telemetryDescriptor.MaqSimDumperPanel.LoadValueText.text = String.Format("{0}", unCompensatedCurrentLoad + " t");
            int unCompensatedloadUnloaded = (int)_globalTelemetryService.GetValue(TelemetryId.CargoUnloaded);
            telemetryDescriptor.MaqSimDumperPanel.UnloadValueText.text = String.Format("{0}", unCompensatedloadUnloaded + " t");

            // Tipping 0–1 goes through MathUtils.Scale into the bucket rotation bounds, which set
            // the side-view image's Z rotation.
            float bucketRotationValue = MathUtils.Scale(BucketTipping, 0, 1, telemetryDescriptor.MaqSimDumperPanel.BucketRotationMinValue,
                    telemetryDescriptor.MaqSimDumperPanel.BucketRotationMaxValue);
            telemetryDescriptor.MaqSimDumperPanel.BucketSideView.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * bucketRotationValue);

            // Tipping is multiplied by 51 and truncated, so 0.5 shows "25 º".
            int degreesRotatedBy = (int)(BucketTipping * 51); // los grados del volteo nunca pasan de 51
            telemetryDescriptor.MaqSimDumperPanel.BucketRotationValueText.text = String.Format("{0}", degreesRotatedBy + " º");
            
            // Coloca en los indicadores que apunten a la misma Y que las referencias de las que heredan el valor (posiciones mas alta y mas baja del cucharón)
            float BucketMinHHeight;
            float BucketMaxHheight;
            // Loads the height range for the current vehicle; with no matching specification both
            // values stay 0.
            GetVehicleSpecifications(out BucketMinHHeight, out BucketMaxHheight);

            // The maximum-height label prints the specification value directly, not a measured
            // position.
            telemetryDescriptor.MaqSimDumperPanel.BucketMaxHeightIndicatorValueText.text = String.Format("{0}", (int)BucketMaxHheight + " cm");
            Vector3 indicatorPosition=Vector3.one;
            indicatorPosition.z = 0;

            var highestReferencePosition = telemetryDescriptor.MaqSimDumperPanel.BucketHighestPointReference.position;
            var BucketHighestPointIndicatorRectTransform = telemetryDescriptor.MaqSimDumperPanel.BucketHighestPointIndicator.rectTransform;
            var BucketFrontRectTransform = telemetryDescriptor.MaqSimDumperPanel.BucketFront.rectTransform;

            // The highest-point indicator and the bucket front both keep their own world x and
            // take the reference's y.
            indicatorPosition.x = BucketHighestPointIndicatorRectTransform.position.x;
            indicatorPosition.y = highestReferencePosition.y;
            BucketHighestPointIndicatorRectTransform.position = indicatorPosition;

            indicatorPosition.x = BucketFrontRectTransform.position.x;
            indicatorPosition.y = highestReferencePosition.y;
            BucketFrontRectTransform.position = indicatorPosition;

            // El valor del cucharón aumenta en la medida en que este es negativo
            float bucketHeightValue = MathUtils.Scale(BucketHighestPointIndicatorRectTransform.anchoredPosition.y, telemetryDescriptor.MaqSimDumperPanel.BucketHeightNormalizedMinValue,
                telemetryDescriptor.MaqSimDumperPanel.BucketHeightNormalizedMaxValue, BucketMinHHeight, BucketMaxHheight);
            // Height comes from the indicator's anchored y, scaled into the specification's
            // min..max and truncated. Unlike the excavator gauges, it is not clamped.
            telemetryDescriptor.MaqSimDumperPanel.BucketHeightIndicatorValueText.text = String.Format("{0}", (int)bucketHeightValue + " cm");
        }

        /// <summary>
        /// The first specification whose userVehicleId equals the exercise's VEHICLE_TYPE parameter
        /// wins. If none matches, both outputs stay 0 and an error is logged on every call, which
        /// is every frame while the dumper panel is active.
        /// </summary>
        private void GetVehicleSpecifications(out float minHeight, out float maxheight)
        {
            minHeight = 0;
            maxheight = 0;

            foreach (var specification in telemetryDescriptor.MaqSimDumperPanel.DumperSpecifications)
            {
                if (_contextService.OriginalExerciseParameteres["VEHICLE_TYPE"] == specification.userVehicleId)
                {
                    minHeight = specification.BucketHeightMinValue;
                    maxheight = specification.BucketHeightMaxValue;
                    return;
                }
            }
            Debug.LogError("En HDES_PI_VehicleTelemetry.DumperIndicators.VehicleSpecifications no existen valores asignados para este vehículo");

        }

        /// <summary>
        /// LogSim panel: slider group, gear name, fork lift, tilt, side shift and forward shift
        /// texts and images, a motion-wheel angle, mast fill, and optional lamps.
        /// </summary>
        private void LoadLogSimTelemetry()
        {
            LoadMainSlidersTelemetry(telemetryDescriptor.LogSimPanel.MainSliders);

            // Prints the GearboxAutomaticGear name with no "F" mapping, unlike the dumper.
            int automaticGear = (int)_globalTelemetryService.GetValue(TelemetryId.AutomaticGear);
            telemetryDescriptor.GearText.text = ((VehicleDynamics.GearboxAutomaticGear) automaticGear).ToString();
            // Lift and side shift are multiplied by 100 for centimetres, so 1.25 shows "125.0 cm".
            // Tilt is printed as is, with one decimal.
            _forkElements.ForkLiftText.text = String.Format("{0:0.0} cm", _globalTelemetryService.GetValue(TelemetryId.ForkLift) * 100);
            _forkElements.ForkTiltText.text = String.Format("{0:0.0} º", _globalTelemetryService.GetValue(TelemetryId.ForkTilt));
            _forkElements.SideShiftText.text = String.Format("{0:0.0} cm", _globalTelemetryService.GetValue(TelemetryId.ForkSideshift) * 100);

            // Both forward-shift texts are written under the one cached check on the side-view
            // text, so the top-view text has to exist whenever the side-view one does.
            if (_isForwardShiftTextNotNull)
            {
                float forwardShiftValue = _globalTelemetryService.GetValue(TelemetryId.ForwardShift) * 100;
                _forkElements.SideViewForwardShiftText.text = string.Format("{0:0.0} cm", forwardShiftValue);
                _forkElements.TopViewForwardShiftText.text = string.Format("{0:0.0} cm", forwardShiftValue);
            }

            if (_isMotionWheelAngleNotNull)
            {
                // Wraps the wheel angle into [0, 360). C# % keeps the sign of its left operand, so
                // -90 stays -90 and the next line makes it 270, while 450 becomes 90.
                float motionWheelValue = _globalTelemetryService.GetValue(TelemetryId.MotionWheelCurrentAngle) % 360;
                motionWheelValue = motionWheelValue < 0 ? motionWheelValue + 360 : motionWheelValue;

                telemetryDescriptor.LogSimPanel.MotionWheelAngle.text = String.Format("{0:0.0} º", motionWheelValue);

                if (telemetryDescriptor.LogSimPanel.MotionWheelImage != null)
                {
                    telemetryDescriptor.LogSimPanel.MotionWheelImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * motionWheelValue);
                }
            }

            // World rotation is reset every frame so the label stays level whatever its parents'
            // rotation.
            _forkElements.ForkLiftText.rectTransform.rotation = Quaternion.identity;

            if (_forkElements.ForktiltDegreesImage != null)
                _forkElements.ForktiltDegreesImage.rectTransform.rotation = Quaternion.identity;

            _forkElements.LoadsMovedText.text = _globalTelemetryService.GetValue(TelemetryId.CargosMoved).ToString();
            
            // MathUtils.Scale maps each value from its configured physical bounds to image bounds,
            // an angle for tilt and anchored offsets for lift and side shift, which are applied
            // below.
            float forkTiltNormalizedValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForkTilt), _forkElements.MinForkTiltValue, _forkElements.MaxForkTiltValue, _forkElements.MinImageForkTiltValue, _forkElements.MaxImageForkTiltValue);
            float forkLiftNormalizedValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForkLift), _forkElements.MinForkLiftValue, _forkElements.MaxForkLiftValue, _forkElements.MinImageForkLiftValue, _forkElements.MaxImageForkLiftValue);
            float forkSideShiftnormalizedValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForkSideshift), _forkElements.MinForkSideShiftValue, _forkElements.MaxForkSideShiftValue, _forkElements.MinImageForkSideShiftValue, _forkElements.MaxImageForkSideShiftValue);

            // The side view moves only x and the top view only y; the other anchored coordinate is
            // kept each frame.
            if (_forkElements.SideViewForwardshiftImage != null)
            {
                float forwardNormalizedValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForwardShift), _forkElements.MinForkForwardShiftValue, _forkElements.MaxForkForwardShiftValue, _forkElements.MinSideImageForkForwardShifttValue, _forkElements.MaxSideImageForkForwardShiftValue);
                _forkElements.SideViewForwardshiftImage.rectTransform.anchoredPosition = new Vector2(forwardNormalizedValue, _forkElements.SideViewForwardshiftImage.rectTransform.anchoredPosition.y);
            }

            if (_forkElements.TopViewForwardshiftImage != null)
            {
                float forwardNormalizedValue = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.ForwardShift), _forkElements.MinForkForwardShiftValue, _forkElements.MaxForkForwardShiftValue, _forkElements.MinTopImageForkForwardShifttValue, _forkElements.MaxTopImageForkForwardShiftValue);
                _forkElements.TopViewForwardshiftImage.rectTransform.anchoredPosition = new Vector2(_forkElements.TopViewForwardshiftImage.rectTransform.anchoredPosition.x, forwardNormalizedValue);
            }

            // Side shift moves the image along x and lift moves it along y, keeping the other
            // coordinate.
            _forkElements.ForkSideShiftImage.rectTransform.anchoredPosition = new Vector2(forkSideShiftnormalizedValue, _forkElements.ForkSideShiftImage.rectTransform.anchoredPosition.y);
            _forkElements.ForkLiftImage.rectTransform.anchoredPosition = new Vector2(_forkElements.ForkLiftImage.rectTransform.anchoredPosition.x, forkLiftNormalizedValue);

            //Usamos rotation porque es referencia mundial y nos evita un montón de cálculos
            _forkElements.ForkTiltImage.rectTransform.rotation = Quaternion.Euler(Vector3.forward * forkTiltNormalizedValue);

            //Fill amount mástil
            float MastFillValue = ((_forkElements.ForkLiftImage.rectTransform.localPosition.y + _forkElements.ForkLiftImage.rectTransform.sizeDelta.y) / _forkElements.MastImage.rectTransform.sizeDelta.y);
            // Mast fill is the lift image's top edge (local y plus height) divided by the mast
            // height, floored at MinMastFillAmount; y 50, height 100 and mast 300 give 0.5. It
            // reads localPosition after the lift image moved above, so it has to stay after that
            // step.
            float fillValue = MastFillValue < _forkElements.MinMastFillAmount ? _forkElements.MinMastFillAmount : MastFillValue;
            _forkElements.MastImage.fillAmount = fillValue;

            // Each optional lamp lights for any nonzero value of its key.
            if (telemetryDescriptor.LogSimPanel.RotaryLightImage != null)
                telemetryDescriptor.LogSimPanel.RotaryLightImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.RotaryLight) != 0 ? 1f : 0f, 0, false);
            if (telemetryDescriptor.LogSimPanel.TurtleModeImage != null)
                telemetryDescriptor.LogSimPanel.TurtleModeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.TurtleMode) != 0 ? 1f : 0f, 0, false);
            if (telemetryDescriptor.LogSimPanel.FrontWorkLights != null)
                telemetryDescriptor.LogSimPanel.FrontWorkLights.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.FrontWorkLights) != 0 ? 1f : 0f, 0, false);
            if (telemetryDescriptor.LogSimPanel.BackWorkLights != null)
                telemetryDescriptor.LogSimPanel.BackWorkLights.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.RearWorkLights) != 0 ? 1f : 0f, 0, false);
            if (telemetryDescriptor.LogSimPanel.DeadManImage != null)
                telemetryDescriptor.LogSimPanel.DeadManImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Deadman) != 0 ? 1f : 0f, 0, false);
            // WheelMode 1 lights the 180 image, 2 lights the 360 image, and any other value lights
            // neither.
            if (telemetryDescriptor.LogSimPanel.Mode180Image != null)
                telemetryDescriptor.LogSimPanel.Mode180Image.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WheelMode) == 1 ? 1f : 0f, 0, false);
            if (telemetryDescriptor.LogSimPanel.Mode360Image != null)
                telemetryDescriptor.LogSimPanel.Mode360Image.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.WheelMode) == 2 ? 1f : 0f, 0, false);

            // The belt lamp is inverted here too, lit when Belt is 0, and the brake lamp follows
            // the hand brake.
            if (telemetryDescriptor.LogSimPanel.MainIndicators.BeltImage != null)
                telemetryDescriptor.LogSimPanel.MainIndicators.BeltImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.Belt) != 0 ? 0f : 1, 0, false);
            if (telemetryDescriptor.LogSimPanel.MainIndicators.BrakeImage != null)
                telemetryDescriptor.LogSimPanel.MainIndicators.BrakeImage.CrossFadeAlpha(_globalTelemetryService.GetValue(TelemetryId.HandBrake) != 0 ? 1f : 0f, 0, false);
        }

        /// <summary>
        /// Writes the steering angle to the text and returns the raw SteerPosition for the slider.
        /// The normalize-then-expand steps reduce to wheelFullDegrees × steer: with 900 and steer
        /// 0.5, (0.5+1)/2 = 0.75 and 1800 × 0.75 − 900 = 450º. VehicleInfo's steeringWheel replaces
        /// the 900 default when present.
        /// </summary>
        private float CalculateDegreeRotationValue(Text degreeText)
        {
            int wheelFullDegrees = 900;
            if (ObjectUtil.IsNotNull(_globalTelemetryService.VehicleInfo))
            {
                wheelFullDegrees = _globalTelemetryService.VehicleInfo.steeringWheel;
            }
            float degrees = _globalTelemetryService.GetValue(TelemetryId.SteerPosition);
            degrees = (degrees + 1) / 2;//lo llevo a un normalizado entre 0 y 1;
            degrees = wheelFullDegrees * 2 * (degrees) - wheelFullDegrees;
            degreeText.text = String.Format("{0:0.00}", (degrees)) + "º";

            return _globalTelemetryService.GetValue(TelemetryId.SteerPosition);
        }

        /// <summary>
        /// Handler for the service's ready event; it repeats the activation checks against the new
        /// subscription state.
        /// </summary>
        private void OnTelemetryServiceReady()
        {
            CheckTelemetryActivation();
        }

        /// <summary>
        /// Back-from-simulation handler. It stops per-frame reads and dims the canvas, the same
        /// state OnDisable sets, but keeps the event subscriptions, so a later ready event can turn
        /// telemetry on again.
        /// </summary>
        private void OnExitSimulation()
        {
            _telemetryEnable = false;
            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootCanvas))
            {
                telemetryDescriptor.RootCanvas.alpha = 0.5f;
                telemetryDescriptor.RootCanvas.blocksRaycasts = false;
                telemetryDescriptor.RootCanvas.interactable = false;
            }
        }
        #endregion
    }
}
