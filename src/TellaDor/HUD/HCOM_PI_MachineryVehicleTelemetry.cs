/*
 * Drives a machinery HUD panel from live telemetry. Zenject injects the services, then
 * InitializeComponent hides every indicator, caches the first available machine panel and dims the
 * canvas. CheckTelemetryActivation runs there and again when the telemetry service reports ready;
 * once its conditions hold it sets _telemetryEnable and brightens the canvas. From then on Update
 * calls LoadTelemetry each frame, which refreshes the shared lamps, the RPM and speed sliders, the
 * load and unload text, and then only the view of the cached machine type. Leaving the simulation
 * clears the flag and dims the canvas again.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Writes only to images, sliders, texts and transforms that the descriptor already holds; no
    /// UI object is created here.
    /// </summary>
    public class HCOM_PI_MachineryVehicleTelemetry : AbstractHComponent
    {
        /// <summary>
        /// Read only in Replay mode, to look up the TelemetryFilePath context variable.
        /// </summary>
        private IContextService _contextService;
        /// <summary>
        /// Cast from the descriptor passed to InitializeComponent and null until then.
        /// CheckTelemetryActivation tests it, so a ready event that arrives earlier does nothing.
        /// </summary>
        private HDES_PI_MachineryVehicleTelemetry telemetryDescriptor;
        /// <summary>
        /// Supplies every value shown. Its ready event and subscription state gate activation, and
        /// it is polled every frame once the panel is enabled.
        /// </summary>
        private IGlobalTelemetryService _globalTelemetryService;
        /// <summary>
        /// Checked for Replay mode, where activation also needs the telemetry file to exist.
        /// </summary>
        private TellaDor.SimulatorModes.ISimulatorModes _simulatorModes;
        /// <summary>
        /// Raises the back-from-simulation event that turns the panel off.
        /// </summary>
        private GlobalOrchestratorFromList _globalOrchestrator;

        /// <summary>
        /// Set only by CheckTelemetryActivation and cleared only by OnExitSimulation; Update does
        /// nothing while it is false.
        /// </summary>
        private bool _telemetryEnable = false;

        /// <summary>
        /// At most one of these five panel fields is assigned: the first whose Available flag is
        /// set, in the order backhoe loader, excavator, bulldozer, wheel loader, Motograder. The
        /// others keep their default values.
        /// </summary>
        private HDES_PI_MachineryVehicleTelemetry.BackhoeLoaderIndicators _backhoeLoaderDescriptorElements;
        private HDES_PI_MachineryVehicleTelemetry.MachineryExcavatorIndicators _excavatorDescriptorElements;
        private HDES_PI_MachineryVehicleTelemetry.BulldozerIndicators _bulldozerDescriptorElements;
        private HDES_PI_MachineryVehicleTelemetry.WheelLoaderIndicators _WheelLoaderDescriptorElements;
        private HDES_PI_MachineryVehicleTelemetry.MotograderIndicators _MotograderDescriptorElements;

        /// <summary>
        /// Shared out-target for TryGetValue in LoadTelemetry, LoadMainSlidersTelemetry and the two
        /// Update*IndicatorStatus helpers. It holds only the most recent read and means nothing
        /// between calls. UpdateCargoInfo declares its own local of the same name instead.
        /// </summary>
        private float value;

        //---------------------------------------------------------------------
        [Inject]
        private void Initialize(IContextService contextService, ISimulatorModes simulatorModes, IGlobalTelemetryService globalTelemetryService, GlobalOrchestratorFromList globalOrchestrator)
        {
            // Keeps the services for the per-frame reads and subscribes both handlers; OnDestroy
            // removes the same two subscriptions.
            _contextService = contextService;
            _simulatorModes = simulatorModes;
            _globalTelemetryService = globalTelemetryService;
            _globalOrchestrator = globalOrchestrator;

            // Both this handler and InitializeComponent call CheckTelemetryActivation, so
            // whichever runs once all of its conditions hold turns telemetry on.
            _globalTelemetryService.OnSceneTelemetryServiceReady += OnTelemetryServiceReady;
            _globalOrchestrator.OnBackFromSimulationEvent += OnExitSimulation;
        }
        //---------------------------------------------------------------------
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            telemetryDescriptor = (HDES_PI_MachineryVehicleTelemetry)descriptor;

            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootCanvas))
            {
                telemetryDescriptor.RootCanvas.alpha = 0.5f;
                telemetryDescriptor.RootCanvas.blocksRaycasts = false;
                telemetryDescriptor.RootCanvas.interactable = false;
            }

            InitializationIndicators();

            CheckTelemetryActivation();
        }
        //---------------------------------------------------------------------
        public override void ShowComponent(object screenData)
        {

        }
        //---------------------------------------------------------------------
        private void InitializationIndicators()
        {
            // Starts every indicator hidden so nothing shows a stale state before the first read.
            // The shared lamps are reset whatever the machine type, and SetIndicatorStatus skips
            // any image that is null.
            SetIndicatorStatus(telemetryDescriptor.BeltImage, false);
            SetIndicatorStatus(telemetryDescriptor.TurtleModeImage, false);
            SetIndicatorStatus(telemetryDescriptor.RabbitImage, false);
            SetIndicatorStatus(telemetryDescriptor.WorkLightsBackImage, false);
            SetIndicatorStatus(telemetryDescriptor.WorkLightsFrontImage, false);
            SetIndicatorStatus(telemetryDescriptor.LowBeamImage, false);
            SetIndicatorStatus(telemetryDescriptor.HighBeamImage, false);
            SetIndicatorStatus(telemetryDescriptor.EmergencyLightsImage, false);
            SetIndicatorStatus(telemetryDescriptor.RotaryLightsImage, false);
            SetIndicatorStatus(telemetryDescriptor.FloatingDumpImage, false);
            SetIndicatorStatus(telemetryDescriptor.BucketLockedImage, false);
            SetIndicatorStatus(telemetryDescriptor.InputsBlockedImage, false);
            SetIndicatorStatus(telemetryDescriptor.SwingBlockedImage, false);
            SetIndicatorStatus(telemetryDescriptor.AguilonModeImage, false);

            // Caches the first available panel and hides its own mode images. This chain must keep
            // the same order as the one in LoadTelemetry, because each loader there reads only the
            // field assigned in its matching branch here.
            if (telemetryDescriptor.BackhoeLoaderPanel.Available)
            {
                _backhoeLoaderDescriptorElements = telemetryDescriptor.BackhoeLoaderPanel;
                SetIndicatorStatus(_backhoeLoaderDescriptorElements.WheelLoaderModeImage, false);
                SetIndicatorStatus(_backhoeLoaderDescriptorElements.BackhoeModeImage, false);
            }
            else if (telemetryDescriptor.MachineryExcavatorPanel.Available)
            {
                _excavatorDescriptorElements = telemetryDescriptor.MachineryExcavatorPanel;
                // IdleModeImage and EcoModeImage are later refreshed by
                // LoadMachineryExcavatorTelemetry.
                SetIndicatorStatus(_excavatorDescriptorElements.IdleModeImage, false);
                SetIndicatorStatus(_excavatorDescriptorElements.EcoModeImage, false);
                SetIndicatorStatus(_excavatorDescriptorElements.LowSwingVelocityImage, false);
                SetIndicatorStatus(_excavatorDescriptorElements.BoomPriorityImage, false);
                SetIndicatorStatus(_excavatorDescriptorElements.SwingPriorityImage, false);

            }
            else if (telemetryDescriptor.BulldozerPanel.Available)
            {
                // The bulldozer, wheel loader and Motograder branches only cache their panel;
                // there are no mode images to reset for them.
                _bulldozerDescriptorElements = telemetryDescriptor.BulldozerPanel;
            }
            else if (telemetryDescriptor.WheelLoaderPanel.Available) 
            { 
                _WheelLoaderDescriptorElements = telemetryDescriptor.WheelLoaderPanel;
                
            }
            else if (telemetryDescriptor.MotograderPanel.Available) 
            { 
                _MotograderDescriptorElements = telemetryDescriptor.MotograderPanel;
            }


        }
        //---------------------------------------------------------------------
        private void OnTelemetryServiceReady()
        {
            // Runs the same gate as InitializeComponent. If the descriptor is not set yet, this
            // returns without effect and InitializeComponent repeats the check later.
            CheckTelemetryActivation();
        }
        //---------------------------------------------------------------------
        private void OnDestroy()
        {
            // Removes both handlers so the services stop calling into a destroyed component. The
            // null checks cover a component whose injection never set the fields.
            if (ObjectUtil.IsNotNull(_globalTelemetryService))
                _globalTelemetryService.OnSceneTelemetryServiceReady -= OnTelemetryServiceReady;
            if (ObjectUtil.IsNotNull(_globalOrchestrator))
                _globalOrchestrator.OnBackFromSimulationEvent -= OnExitSimulation;
        }
        //---------------------------------------------------------------------
        private void CheckTelemetryActivation()
        {
            // Four conditions must all hold: the descriptor has been cast, the service is present,
            // the service reports a subscription, and the component is enabled. If any of them
            // fails, nothing changes and the panel stays dimmed until a later call succeeds.
            if (ObjectUtil.IsNotNull(telemetryDescriptor) && ObjectUtil.IsNotNull(_globalTelemetryService) && _globalTelemetryService.AmSubscribedToService() && enabled)
            {
                // In Replay mode the panel stays off unless the file named by the
                // TelemetryFilePath variable exists. In every other mode this test is skipped.
                if (_simulatorModes.Mode == Mode.Replay && !TellaDor.Services.Replay.ReplayFileManager.Exists(_contextService.GetVariableValue<string>("TelemetryFilePath")))
                    return;

                // Once set, the flag stays true until OnExitSimulation, even if the conditions
                // above later stop holding.
                _telemetryEnable = true;

                if (ObjectUtil.IsNotNull(telemetryDescriptor.RootCanvas))
                {
                    // Restores full opacity and input, reversing the dimmed state set by
                    // InitializeComponent and OnExitSimulation.
                    telemetryDescriptor.RootCanvas.alpha = 1f;
                    telemetryDescriptor.RootCanvas.blocksRaycasts = true;
                    telemetryDescriptor.RootCanvas.interactable = true;
                }
            }
        }
        //---------------------------------------------------------------------
        private void Update()
        {
            // Polls every frame rather than reacting to events, so each indicator follows the
            // latest value the service holds.
            if (_telemetryEnable)
            {
                LoadTelemetry();
            }
        }
        //---------------------------------------------------------------------
        //---------------------------------------------------------------------
        private void LoadTelemetry()
        {
            // The belt lamp is inverted relative to the other lamps: it shows when Belt is
            // anything other than exactly 1, so 0 shows it and 1 hides it. When the value is
            // absent, the lamp keeps its last state.
            if (telemetryDescriptor.BeltImage != null)
            {
                if (_globalTelemetryService.TryGetValue(TelemetryId.Belt, out value))
                    SetIndicatorStatus(telemetryDescriptor.BeltImage, value != 1f);
            }

            // Each of these lamps shows only when its value equals exactly 1f. A missing value or
            // a null image leaves that lamp unchanged.
            UpdateIndicatorStatus(telemetryDescriptor.WorkLightsFrontImage, TelemetryId.FrontWorkLights);
            UpdateIndicatorStatus(telemetryDescriptor.WorkLightsBackImage, TelemetryId.RearWorkLights);
            UpdateIndicatorStatus(telemetryDescriptor.EmergencyLightsImage, TelemetryId.WarningLights);
            UpdateIndicatorStatus(telemetryDescriptor.LowBeamImage, TelemetryId.DipLights);
            UpdateIndicatorStatus(telemetryDescriptor.HighBeamImage, TelemetryId.HighBeam);
            UpdateIndicatorStatus(telemetryDescriptor.RotaryLightsImage, TelemetryId.RotaryLight);
            UpdateIndicatorStatus(telemetryDescriptor.FloatingDumpImage, TelemetryId.FloatingMode);
            UpdateIndicatorStatus(telemetryDescriptor.BucketLockedImage, TelemetryId.BucketLocked);
            UpdateIndicatorStatus(telemetryDescriptor.InputsBlockedImage, TelemetryId.InputsBlocked);
            UpdateIndicatorStatus(telemetryDescriptor.SwingBlockedImage, TelemetryId.SwingBlocked);
            UpdateIndicatorStatus(telemetryDescriptor.AguilonModeImage, TelemetryId.AguilonMode);

    

            // One value drives two images: TurtleModeImage shows when RabbitTurtle is not 1 and
            // RabbitImage when it is 1, so exactly one of them is visible after a successful read.
            UpdateSwitchIndicatorStatus(telemetryDescriptor.TurtleModeImage, telemetryDescriptor.RabbitImage, TelemetryId.RabbitTurtle);
            
            // These common readouts run for every machine type, before the type-specific view.
            LoadMainSlidersTelemetry();
            UpdateCargoInfo();

            // Uses the same branch order as InitializationIndicators, so the loader called here
            // reads the panel field that was cached.
            if (telemetryDescriptor.BackhoeLoaderPanel.Available)
                LoadBackhoeLoaderTelemetry();
            else if (telemetryDescriptor.MachineryExcavatorPanel.Available)
                LoadMachineryExcavatorTelemetry();
            else if (telemetryDescriptor.BulldozerPanel.Available)
                LoadBulldozerTelemetry();
            else if (telemetryDescriptor.WheelLoaderPanel.Available)
                LoadWheelLoaderTelemetry();
            else if (telemetryDescriptor.MotograderPanel.Available)
                MotograderTelemetry();
        }
        //---------------------------------------------------------------------
        private void MotograderTelemetry()
        {
            // Draws nothing unless the Motograder view is marked available.
            if (_MotograderDescriptorElements.motograderView.Available)
                MotograderViewsTelemetry();
        }
        //---------------------------------------------------------------------

        private void MotograderViewsTelemetry()
        {
            // The top view and the side view write different images and transforms, so neither
            // depends on the other having run first.
            MotograderTopViewTelemetry();
            MotograderSideViewTelemetry();
        }

        private void MotograderTopViewTelemetry()
        {
            // Gives the moldboard image's Canvas sorting order 1, and reapplies it on every frame.
            _MotograderDescriptorElements.motograderView.MoldboardTopImage.GetComponent<Canvas>().sortingOrder = 1;

            // Wheel

            float rotationWheels = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.SteerPosition),-1f, 1f,
                telemetryDescriptor.MotograderPanel.motograderView.WheelRotationMin, telemetryDescriptor.MotograderPanel.motograderView.WheelRotationMax);

            // SteerPosition is scaled from a -1..1 range, unlike the 0..1 inputs below: -1 maps to
            // WheelRotationMin and 1 to WheelRotationMax. Both wheels get the same angle about the
            // z axis.
            _MotograderDescriptorElements.motograderView.LeftWheelImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationWheels);
            _MotograderDescriptorElements.motograderView.RightWheelImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationWheels);

            // Articulation


            float rotationArticulationMoldboard = MathUtils.Scale(_globalTelemetryService.
                GetValue(TellaDor.Services.Telemetry.TelemetryId.MotograderArticulationPosition), 0f, 1f, 
                telemetryDescriptor.MotograderPanel.motograderView.ArticulationRotationMin, 
                telemetryDescriptor.MotograderPanel.motograderView.ArticulationRotationMax);
            // Articulation, drawbar shift and circle each map their 0..1 value onto the view's own
            // min and max, then rotate one image or pivot about z.
            _MotograderDescriptorElements.motograderView.ArticulationImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationArticulationMoldboard);

            float rotationDrawbarShift = MathUtils.Scale(_globalTelemetryService.
                GetValue(TellaDor.Services.Telemetry.TelemetryId.MotograderDrawbarShiftPosition), 0f, 1f,
                telemetryDescriptor.MotograderPanel.motograderView.DrawbarShiftRotationMin,
                telemetryDescriptor.MotograderPanel.motograderView.DrawbarShiftRotationMax);
            _MotograderDescriptorElements.motograderView.DrawbarShiftImage.rectTransform.localRotation =
                Quaternion.Euler(Vector3.forward * rotationDrawbarShift);

            float positionMoldboardSideShif = MathUtils.Scale(_globalTelemetryService.
                GetValue(TellaDor.Services.Telemetry.TelemetryId.MotograderMolboardSideShiftPosition), 0f, 1f,
                telemetryDescriptor.MotograderPanel.motograderView.MoldboardSideShiftPositionMin,
                telemetryDescriptor.MotograderPanel.motograderView.MoldboardSideShiftPositionMax);
            // Side shift moves the moldboard vertically in the top view: only anchoredPosition.y
            // is replaced, and x is written back unchanged.
            _MotograderDescriptorElements.motograderView.MoldboardTopImage.rectTransform.anchoredPosition =
                new Vector2(_MotograderDescriptorElements.motograderView.MoldboardTopImage.rectTransform.anchoredPosition.x
                , positionMoldboardSideShif);

            float rotationCircle = MathUtils.Scale(_globalTelemetryService.
                GetValue(TellaDor.Services.Telemetry.TelemetryId.MotograderCirclePosition), 0f, 1f,
                telemetryDescriptor.MotograderPanel.motograderView.CircleRotationMin,
                telemetryDescriptor.MotograderPanel.motograderView.CircleRotationMax);
            // The circle rotates a Transform pivot rather than an image, so any children of that
            // pivot turn with it.
            _MotograderDescriptorElements.motograderView.CircleRotationPivot.localRotation =
                Quaternion.Euler(Vector3.forward * rotationCircle);

        }
        private void MotograderSideViewTelemetry()
        {
            float rotationMoldboardTip = MathUtils.Scale(_globalTelemetryService.
                GetValue(TellaDor.Services.Telemetry.TelemetryId.MotograderMolboardTipPosition), 0f, 1f,
                telemetryDescriptor.MotograderPanel.motograderView.MoldboardTipRotationMin,
                telemetryDescriptor.MotograderPanel.motograderView.MoldboardTipRotationMax);

            _MotograderDescriptorElements.motograderView.MoldboardTipRotationImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationMoldboardTip);

            // Ripper
            float liftRipper = _globalTelemetryService.GetValue(TelemetryId.RipperLift);
            
            // A single RipperLift reading drives both the ripper's vertical position and the
            // rotation of both arms, which keeps them in step. Each of these has its own min and
            // max in the view.
            float positionRipper = MathUtils.Scale(liftRipper, 0f, 1f, 
                telemetryDescriptor.MotograderPanel.motograderView.RipperPositionMinValue,
                telemetryDescriptor.MotograderPanel.motograderView.RipperPositionMaxValue);

            // Keeps x and changes only y, as the moldboard side shift does.
            _MotograderDescriptorElements.motograderView.RipperImage.rectTransform.anchoredPosition=
                new Vector2(_MotograderDescriptorElements.motograderView.RipperImage.rectTransform.anchoredPosition.x, positionRipper);

            float rotationRipper = MathUtils.Scale(liftRipper, 0f, 1f,
                telemetryDescriptor.MotograderPanel.motograderView.RipperRotationMinValue,
                telemetryDescriptor.MotograderPanel.motograderView.RipperRotationMaxValue);

            _MotograderDescriptorElements.motograderView.RipperArm1Image.rectTransform.localRotation = 
                Quaternion.Euler(Vector3.forward * rotationRipper);
            _MotograderDescriptorElements.motograderView.RipperArm2Image.rectTransform.localRotation = 
                Quaternion.Euler(Vector3.forward * rotationRipper);

        }
        //---------------------------------------------------------------------
        private void LoadWheelLoaderTelemetry()
        {
            // Draws nothing unless the wheel loader view is marked available.
            if (_WheelLoaderDescriptorElements.wheelLoaderView.Available)
                WheelLoaderViewsTelemetry();
        }
        //---------------------------------------------------------------------
        private void WheelLoaderViewsTelemetry()
        {
            //Rotations

            // Boom

            float rotationBoom = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.WLBoomPosition), 0f, 1f, 
                telemetryDescriptor.WheelLoaderPanel.wheelLoaderView.BoomRotationMinValue,telemetryDescriptor.WheelLoaderPanel.wheelLoaderView.BoomRotationMaxValue);

            // Boom and bucket rotations use the same 0..1 to min..max mapping as the other machine
            // views.
            _WheelLoaderDescriptorElements.wheelLoaderView.BoomImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationBoom);


            // Bucket

            float bucketPosition = _globalTelemetryService.GetValue(TelemetryId.WLBucketPosition);
            float rotationBucket = MathUtils.Scale(bucketPosition, 0f, 1f,
                telemetryDescriptor.WheelLoaderPanel.wheelLoaderView.BucketRotationMinValue, telemetryDescriptor.WheelLoaderPanel.wheelLoaderView.BucketRotationMaxValue);

            _WheelLoaderDescriptorElements.wheelLoaderView.BucketImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationBucket);

            float bucketAngle;

            // The bucket angle text uses two ranges split at position 0.2. At or below 0.2 the
            // range runs backwards, so 0.2 reads 0 and 0 reads rackBackAngle. Above 0.2, the range
            // 0.2..1 maps to 0..maxDumpAngle. With a linear scale, 0.1 reads half of rackBackAngle
            // and 0.6 reads half of maxDumpAngle.
            if (bucketPosition <= 0.2f)
            {
                bucketAngle  = MathUtils.Scale(bucketPosition, 0.2f, 0f, 0f, telemetryDescriptor.WheelLoaderPanel.wheelLoaderView.rackBackAngle);
            }
            else
            {
                bucketAngle = MathUtils.Scale(bucketPosition, 0.2f, 1f, 0, telemetryDescriptor.WheelLoaderPanel.wheelLoaderView.maxDumpAngle);
            }

            // F0 rounds to whole degrees. Zeroing the world eulerAngles keeps the label level even
            // when a parent transform is rotated.
            _WheelLoaderDescriptorElements.wheelLoaderView.bucketAngleText.text = bucketAngle.ToString("F0") + "º";
            _WheelLoaderDescriptorElements.wheelLoaderView.bucketAngleText.rectTransform.eulerAngles = Vector3.zero;

        }
        //---------------------------------------------------------------------
        private void LoadBackhoeLoaderTelemetry()
        {
            // WheelLoaderModeImage shows when BackhoeMode is not 1, and BackhoeModeImage shows
            // when it is 1, following UpdateSwitchIndicatorStatus.
            UpdateSwitchIndicatorStatus(_backhoeLoaderDescriptorElements.WheelLoaderModeImage, _backhoeLoaderDescriptorElements.BackhoeModeImage, TelemetryId.BackhoeMode);

            if (_backhoeLoaderDescriptorElements.backhoeLoaderView.Available)
                BackhoeLoaderViewTelemetry();
        }
        //---------------------------------------------------------------------
        private void BackhoeLoaderViewTelemetry()
        {
            //Rotations
            // WLBoom
            float rotationWLBoom = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.WLBoomPosition), 0f, 1f,
                telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.WLBoomRotationMinValue, telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.WLBoomRotationMaxValue);

            // Both ends of the machine are drawn: WL boom and bucket come from the WL telemetry
            // ids, and BL boom, stick and bucket come from the BL ids. Each is mapped from 0..1 to
            // its own min and max.
            _backhoeLoaderDescriptorElements.backhoeLoaderView.WLBoomImage.rectTransform.localRotation =
                Quaternion.Euler(Vector3.forward * rotationWLBoom);


            // WLBucket
            float bucketPosition = _globalTelemetryService.GetValue(TelemetryId.WLBucketPosition);
            float rotationWLBucket = MathUtils.Scale(bucketPosition, 0f, 1f,
                telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.WLBucketRotationMinValue, telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.WLBucketRotationMaxValue);

            _backhoeLoaderDescriptorElements.backhoeLoaderView.WLBucketImage.rectTransform.localRotation =
                Quaternion.Euler(Vector3.forward * rotationWLBucket);


            // BLBoom

            float rotationBoom = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBoomPosition), 0f, 1f,
                telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.BLBoomRotationMinValue, telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.BLBoomRotationMaxValue);

            _backhoeLoaderDescriptorElements.backhoeLoaderView.BLBoomImage.rectTransform.localRotation =
                Quaternion.Euler(Vector3.forward * rotationBoom);


            // BLStick

            float rotationStick = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLStickPosition), 0f, 1f,
                telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.BLStickRotationMinValue, telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.BLStickRotationMaxValue);

            _backhoeLoaderDescriptorElements.backhoeLoaderView.BLStickImage.rectTransform.localRotation =
                Quaternion.Euler(Vector3.forward * rotationStick);

            // Bucket

            float bucketBackhoePosition = _globalTelemetryService.GetValue(TelemetryId.BLBucketPosition);
            float rotationBucket = MathUtils.Scale(bucketBackhoePosition, 0f, 1f,
                telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.BLBucketRotationMinValue, telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.BLBucketRotationMaxValue);

            _backhoeLoaderDescriptorElements.backhoeLoaderView.BLBucketImage.rectTransform.localRotation =
                Quaternion.Euler(Vector3.forward * rotationBucket);

            //Angles

            // WL Bucket

            float wlBucketAngle = MathUtils.Scale(bucketPosition, 0f, 1f, 
                telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.WLDumpAngle, 0f);

            // The WL bucket angle is inverted: position 0 reads WLDumpAngle and position 1 reads
            // 0. The BL angle below runs the other way, from 0 at position 0 to BLBucketAngle at
            // 1.
            _backhoeLoaderDescriptorElements.backhoeLoaderView.WLBucketAngleText.text = wlBucketAngle.ToString("F0") + "º";
            _backhoeLoaderDescriptorElements.backhoeLoaderView.WLBucketAngleText.rectTransform.eulerAngles = Vector3.zero;


            // BL Bucket
            float blBucketAngle = MathUtils.Scale(bucketBackhoePosition, 0f, 1f, 0f,
            telemetryDescriptor.BackhoeLoaderPanel.backhoeLoaderView.BLBucketAngle);

            _backhoeLoaderDescriptorElements.backhoeLoaderView.BLBucketAngleText.text = blBucketAngle.ToString("F0") + "º";
            _backhoeLoaderDescriptorElements.backhoeLoaderView.BLBucketAngleText.rectTransform.eulerAngles = Vector3.zero;


        }
        //---------------------------------------------------------------------
        private void LoadMachineryExcavatorTelemetry()
        {
            // EcoModeImage follows PowerMode and shows only when that value is exactly 1.
            UpdateIndicatorStatus(_excavatorDescriptorElements.IdleModeImage, TelemetryId.IdleMode);
            UpdateIndicatorStatus(_excavatorDescriptorElements.EcoModeImage, TelemetryId.PowerMode);

            // The excavator arm view is drawn only when it is marked available.
            if (_excavatorDescriptorElements.excavatorBackhoeView.Available)
                BackhoeViewsTelemetry();
        }
        //---------------------------------------------------------------------
        private void LoadBulldozerTelemetry()
        {
            // Draws nothing unless the bulldozer view is marked available.
            if (_bulldozerDescriptorElements.bulldozerView.Available)
                BulldozerViewsTelemetry();
        }
        //---------------------------------------------------------------------
        private void BulldozerViewsTelemetry()
        {
            //Rotations

            // Boom

            float rotationBoom = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BDZBoomPosition), 0f, 1f,
                telemetryDescriptor.BulldozerPanel.bulldozerView.BoomRotationMinValue, telemetryDescriptor.BulldozerPanel.bulldozerView.BoomRotationMaxValue);

            // Each bulldozer part maps its 0..1 value onto its own min and max rotation.
            // RipperLift and RipperTilt are read and drawn separately here, while the Motograder
            // uses lift alone.
            _bulldozerDescriptorElements.bulldozerView.BoomArmImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationBoom);


            // Bucket

            float rotationBucket = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BDZBucketPosition), 0f, 1f,
                telemetryDescriptor.BulldozerPanel.bulldozerView.BucketRotationMinValue, telemetryDescriptor.BulldozerPanel.bulldozerView.BucketRotationMaxValue);

            _bulldozerDescriptorElements.bulldozerView.BladeImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationBucket);

            // RipperLift

            float rotationRipperLift = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.RipperLift), 0f, 1f,
                telemetryDescriptor.BulldozerPanel.bulldozerView.RipperLiftRotationMinValue, telemetryDescriptor.BulldozerPanel.bulldozerView.RipperLiftRotationMaxValue);
            _bulldozerDescriptorElements.bulldozerView.RipperLiftImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationRipperLift);

            // RipperTilt

            float rotationRipperTilt = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.RipperTilt), 0f, 1f,
                telemetryDescriptor.BulldozerPanel.bulldozerView.RipperTiltRotationMinValue, telemetryDescriptor.BulldozerPanel.bulldozerView.RipperTiltRotationMaxValue);
            _bulldozerDescriptorElements.bulldozerView.RipperTiltImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationRipperTilt);

        }
        //---------------------------------------------------------------------
        private void LoadMainSlidersTelemetry()
        {
            // The RPM slider and text update only when the value exists and the control is set.
            // The value is read again with GetValue rather than taken from the out field.
            if (_globalTelemetryService.TryGetValue(TelemetryId.RpmNormalized, out value))
                if (telemetryDescriptor.RPMSlider != null)
                    telemetryDescriptor.RPMSlider.value = _globalTelemetryService.GetValue(TelemetryId.RpmNormalized);

            // {0:0.00} prints two decimals, so 1234.567 reads 1234.57.
            if (_globalTelemetryService.TryGetValue(TelemetryId.MotorRotation, out value))
                if (telemetryDescriptor.RPMValueText != null)
                    telemetryDescriptor.RPMValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.MotorRotation));

            // The speed slider is written every frame from GetValue, without the presence and null
            // checks used for RPM.
            telemetryDescriptor.SpeedSlider.value = (_globalTelemetryService.GetValue(TelemetryId.VelocityNormalized));

            if (telemetryDescriptor.SpeedValueText != null)
                telemetryDescriptor.SpeedValueText.text = string.Format("{0:0.00}", _globalTelemetryService.GetValue(TelemetryId.Velocity));
        }
        //---------------------------------------------------------------------
        private void UpdateCargoInfo()
        {
            
            // This out variable is a new local that hides the value field. Load level shows as a
            // whole percent truncated toward zero: 0.456 reads 45 % and 1 reads 100 %.
            if (_globalTelemetryService.TryGetValue(TelemetryId.LoadLevel, out float value))
            {
                telemetryDescriptor.LoadValueText.text = string.Format("{0} %", (int)(value * 100f));          
            }


            // Unloaded cargo prints with one decimal, so 3.46 reads 3.5 t. Each text keeps its
            // last contents when its value is absent.
            if (_globalTelemetryService.TryGetValue(TelemetryId.CargoUnloaded, out float cargoUnloaded))
            {
                telemetryDescriptor.UnloadValueText.text = string.Format("{0:0.0} t", cargoUnloaded);

            }


        }

        //---------------------------------------------------------------------

        private void BackhoeViewsTelemetry()
        {
            //Angles
            float swing = MathUtils.GetDecimalPart(_globalTelemetryService.GetValue(TelemetryId.BLSwingPosition), 2);
            // Maps the swing fraction onto 0..360 degrees. A non-negative fraction scales
            // directly, so 0.25 gives 90. A negative one is wrapped by adding 1 first, so -0.25
            // gives 270.
            float swingValue = swing >= 0f ? 360f * swing : (1f + swing) * 360f;
            // Truncated to whole degrees for the text only; the image uses the unrounded value.
            int swingValueInt = (int)swingValue;

            _excavatorDescriptorElements.excavatorBackhoeView.RotationDegreesValueText.text = string.Format("{0}", swingValueInt + " º");
            // Negated, so the top-view image turns about z opposite to the increasing swing angle.
            _excavatorDescriptorElements.excavatorBackhoeView.HighViewRotationImage.rectTransform.localEulerAngles = Vector3.forward * (-1f * swingValue);

            //Rotations

            // Boom
            float rotationBoom = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLBoomPosition), 0f, 1f,
                         telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BoomRotationMinValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BoomRotationMaxValue);
            _excavatorDescriptorElements.excavatorBackhoeView.BoomImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationBoom);


            // Arm 
            float rotationArm = MathUtils.Scale(_globalTelemetryService.GetValue(TelemetryId.BLStickPosition), 0f, 1f,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.ArmRotationMinValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.ArmRotationMaxValue);
            _excavatorDescriptorElements.excavatorBackhoeView.ArmImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationArm);

            // Bucket
            float bucketPosition = _globalTelemetryService.GetValue(TelemetryId.BLBucketPosition);
            float rotationBucket = MathUtils.Scale(bucketPosition, 0f, 1f,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketRotationMinValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketRotationMaxValue);
            _excavatorDescriptorElements.excavatorBackhoeView.RearBucketImage.rectTransform.localRotation = Quaternion.Euler(Vector3.forward * rotationBucket);

            // The bucket angle text runs from 0 at position 0 to BucketRotationAngle at position
            // 1, independent of the image's rotation range.
            float bucketAngle = MathUtils.Scale(bucketPosition, 0f, 1f, 0,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketRotationAngle);


            _excavatorDescriptorElements.excavatorBackhoeView.BucketAngleText.text = bucketAngle.ToString("F0") + "º";
            _excavatorDescriptorElements.excavatorBackhoeView.BucketAngleText.rectTransform.eulerAngles = Vector3.zero;


            // One scratch vector serves all three indicator moves. z is set to 0 on the first use
            // and stays 0 for the two later ones.
            Vector3 pointToUseToPosInheritHeight = Vector3.one;

            Vector3 bucketHighestPointPosition = telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestPointReference.position;
            RectTransform bucketLowestPointIndicatorRectTransform = telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketLowestPointIndicator.rectTransform;

            // The lowest-point indicator keeps its own x but takes the world y of the lowest-point
            // reference. It therefore slides vertically to follow the bucket as the rotations
            // above move it.
            pointToUseToPosInheritHeight.x = bucketLowestPointIndicatorRectTransform.position.x;
            pointToUseToPosInheritHeight.y = telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketLowestPointReference.position.y;
            pointToUseToPosInheritHeight.z = 0;
            bucketLowestPointIndicatorRectTransform.position = pointToUseToPosInheritHeight;

            RectTransform uiIndicatorHeightTransform = telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestPointIndicator.rectTransform;

            // The highest-point indicator follows the highest reference's y. The length indicator
            // below takes that same reference's x and keeps its own y.
            pointToUseToPosInheritHeight.x = uiIndicatorHeightTransform.position.x;
            pointToUseToPosInheritHeight.y = bucketHighestPointPosition.y;
            uiIndicatorHeightTransform.position = pointToUseToPosInheritHeight;

            RectTransform uiIndicatorLengthTransform = telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.LengthIndicator.rectTransform;

            pointToUseToPosInheritHeight.x = bucketHighestPointPosition.x;
            pointToUseToPosInheritHeight.y = uiIndicatorLengthTransform.position.y;
            uiIndicatorLengthTransform.position = pointToUseToPosInheritHeight;

            //Indicators

            float bucketHighestValue = MathUtils.Scale(uiIndicatorHeightTransform.anchoredPosition.y,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestPointMinValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestPointMaxValue,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketLowestHeightInSpecifications, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestHeightInSpecifications);

            // The height label comes from the indicator's anchored y, rescaled from
            // BucketHighestPointMin..Max to the specification heights. Clamping keeps the number
            // inside the specified range even when the indicator moves past it.
            bucketHighestValue = Mathf.Clamp(bucketHighestValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketLowestHeightInSpecifications,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestHeightInSpecifications);

            _excavatorDescriptorElements.excavatorBackhoeView.BucketHighestPointValueText.text = string.Format("{0}", (int)bucketHighestValue + " cm");

            // The lowest point uses the same pixel range as the highest point, so both labels
            // share one scale.
            float bucketLowestValue = MathUtils.Scale(bucketLowestPointIndicatorRectTransform.anchoredPosition.y,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestPointMinValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestPointMaxValue,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketLowestHeightInSpecifications, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestHeightInSpecifications);

            bucketLowestValue = Mathf.Clamp(bucketLowestValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketLowestHeightInSpecifications,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.BucketHighestHeightInSpecifications);

            // The int cast drops the fraction, so 152.9 reads 152 cm.
            _excavatorDescriptorElements.excavatorBackhoeView.BucketLowestPointValueText.text = string.Format("{0}", (int)bucketLowestValue + " cm");

            // Reach maps the length indicator's anchored x from LengthMinValue..LengthMaxValue to
            // 0..MaxArmLenghtInSpecifications, then clamps it to that range. Unlike the heights it
            // is not cast to int, so it prints with default float formatting.
            float bucketReachValue = MathUtils.Scale(uiIndicatorLengthTransform.anchoredPosition.x,
                telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.LengthMinValue, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.LengthMaxValue,
                0f, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.MaxArmLenghtInSpecifications);

            bucketReachValue = Mathf.Clamp(bucketReachValue, 0f, telemetryDescriptor.MachineryExcavatorPanel.excavatorBackhoeView.MaxArmLenghtInSpecifications);

            _excavatorDescriptorElements.excavatorBackhoeView.LengthValueText.text = string.Format("{0}", bucketReachValue + " cm");

        }
        //---------------------------------------------------------------------
        private void UpdateSwitchIndicatorStatus(Image switchIndicator0, Image switchIndicator1, TelemetryId telemetryId)
        {
            // Both images must be present and the value must exist; otherwise both keep their
            // current state. After a successful read exactly one image shows: switchIndicator1
            // when the value is exactly 1, and switchIndicator0 for anything else, such as 0 or
            // 0.5.
            if (switchIndicator0 != null && switchIndicator1 != null)
            {
                if (_globalTelemetryService.TryGetValue(telemetryId, out value))
                {
                    SetIndicatorStatus(switchIndicator0, value != 1f);
                    SetIndicatorStatus(switchIndicator1, value == 1f);
                }
            }
        }
        //---------------------------------------------------------------------
        private void UpdateIndicatorStatus(Image indicator, TelemetryId indicatorId)
        {
            // Shows the indicator only when the value is exactly 1f; any other value, 0.99
            // included, hides it. A missing value leaves it unchanged.
            if (indicator != null)
            {
                if (_globalTelemetryService.TryGetValue(indicatorId, out value))
                    SetIndicatorStatus(indicator, value == 1f);
            }
        }
        //---------------------------------------------------------------------
        private void SetIndicatorStatus(Image indicator, bool enable)
        {
            // A zero duration applies the alpha at once. The final false turns off
            // ignoreTimeScale, which makes no difference when there is no fade time.
            if (indicator != null)
                indicator.CrossFadeAlpha(enable ? 255f : 0f, 0f, false);
        }
        //---------------------------------------------------------------------
        private void OnExitSimulation()
        {
            // Stops the per-frame polling and returns the canvas to the dimmed, non-interactive
            // state set at initialization. Indicators keep whatever they last showed. A later
            // ready event can turn telemetry on again through CheckTelemetryActivation.
            _telemetryEnable = false;

            if (ObjectUtil.IsNotNull(telemetryDescriptor.RootCanvas))
            {
                telemetryDescriptor.RootCanvas.alpha = 0.5f;
                telemetryDescriptor.RootCanvas.blocksRaycasts = false;
                telemetryDescriptor.RootCanvas.interactable = false;
            }
        }
    }
}
