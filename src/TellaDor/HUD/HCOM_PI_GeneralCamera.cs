/*
 * Keeps an instructor camera panel in step. The camera buttons come in PI and PO pairs: Next
 * Student, Next Instructor, Free and Driving, plus a Clone toggle. A Minimap toggle sits alongside
 * them. ShowComponent hooks OnClickPISelectable onto each button's HCOM_PI_CameraButton event, and
 * OnDisable unhooks the same set. While Clone is on, picking a PI camera also selects its PO
 * partner. Picking a PO camera directly turns Clone off. InitializeComponent starts with both
 * Driving cameras and Clone on. Changes to the minimap toggle flip a local flag that is pushed to
 * the optional minimap service, now or when it becomes ready.
 */
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using TellaDor.Services;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_GeneralCamera : InstructorHComponent
    {
		#pragma warning disable 649
		/// <summary>
		/// Optional injection, so the field may be null. Every use is guarded.
		/// </summary>
		[Zenject.Inject(Optional = true)]
		protected TellaDor.Services.IMiniMapService _minimapService;
		#pragma warning restore 649

		private HDES_PI_GeneralCamera generalCameraDescriptor;
		/// <summary>
		/// The flag is flipped on each minimap toggle change and never read from the toggle. It
		/// stays in step only if both start in the same state.
		/// </summary>
		bool minimapViewable = false;


        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            generalCameraDescriptor.NextStudentCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            generalCameraDescriptor.NextStudentCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            // The Next Instructor and Driving buttons may be absent or hidden. They are subscribed
            // only when present and active.
            if (ObjectUtil.IsNotNull(generalCameraDescriptor.NextInstructorCameraPISelectable) && generalCameraDescriptor.NextInstructorCameraPISelectable.IsActive())
                generalCameraDescriptor.NextInstructorCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            if (ObjectUtil.IsNotNull(generalCameraDescriptor.NextInstructorCameraPOSelectable) && generalCameraDescriptor.NextInstructorCameraPOSelectable.IsActive())
                generalCameraDescriptor.NextInstructorCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            
            generalCameraDescriptor.FreeCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            generalCameraDescriptor.FreeCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            if (generalCameraDescriptor.DrivingCameraPISelectable != null && generalCameraDescriptor.DrivingCameraPISelectable.IsActive())
                generalCameraDescriptor.DrivingCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            if (generalCameraDescriptor.DrivingCameraPOSelectable != null && generalCameraDescriptor.DrivingCameraPOSelectable.IsActive())
                generalCameraDescriptor.DrivingCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            generalCameraDescriptor.CloneCameraSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable += OnClickPISelectable;
            // The `as Toggle` cast yields null when the minimap selectable is not a Toggle, and
            // then no listener is added.
            if (ObjectUtil.IsNotNull(generalCameraDescriptor.MinimapSelectable as Toggle))
                (generalCameraDescriptor.MinimapSelectable as Toggle).onValueChanged.AddListener(OnMinimapValueChanged);
        }

        private void OnClickPISelectable(Selectable selectable)
        {
            if (selectable != null)
            {
                // Clone is handled first because it belongs to neither the PI set nor the PO set
                // checked below.
                if (selectable == generalCameraDescriptor.CloneCameraSelectable)
                {
                    if (selectable.GetComponent<Toggle>().isOn)
                        ToggleVisualActivation(generalCameraDescriptor.CloneCameraSelectable, true);
                    else
                        ToggleVisualActivation(generalCameraDescriptor.CloneCameraSelectable, false);
                    // Turning Clone on or off copies the current PI camera to PO. Candidates are
                    // tested in the order Free, Next Instructor, Next Student, Driving, and the
                    // first PI found on decides. For example, with Next Student PI on, Next
                    // Student PO is switched on.
                    if (generalCameraDescriptor.FreeCameraPISelectable.GetComponent<Toggle>().isOn)
                        generalCameraDescriptor.FreeCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                    else if (ObjectUtil.IsNotNull(generalCameraDescriptor.NextInstructorCameraPISelectable) && generalCameraDescriptor.NextInstructorCameraPISelectable.GetComponent<Toggle>().isOn)
                        generalCameraDescriptor.NextInstructorCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                    else if (generalCameraDescriptor.NextStudentCameraPISelectable.GetComponent<Toggle>().isOn)
                        generalCameraDescriptor.NextStudentCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                    else if (generalCameraDescriptor.DrivingCameraPISelectable.GetComponent<Toggle>().isOn)
                        generalCameraDescriptor.DrivingCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    // Forces the clicked camera on, so a second click on the active camera does
                    // not switch it off.
                    if (ObjectUtil.IsNotNull(selectable.GetComponent<Toggle>()))
                        selectable.GetComponent<Toggle>().isOn = true;

                    // This branch covers PI cameras. The else below covers the four PO cameras.
                    if (selectable != generalCameraDescriptor.NextInstructorCameraPOSelectable && selectable != generalCameraDescriptor.NextStudentCameraPOSelectable &&
                        selectable != generalCameraDescriptor.FreeCameraPOSelectable && selectable != generalCameraDescriptor.DrivingCameraPOSelectable)
                    {
                        // Mirroring happens only while Clone is on. For example, clicking Free PI
                        // then also turns on Free PO.
                        if (generalCameraDescriptor.CloneCameraSelectable.GetComponent<Toggle>().isOn)
                        {
                            if (selectable == generalCameraDescriptor.FreeCameraPISelectable)
                                generalCameraDescriptor.FreeCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                            else if (ObjectUtil.IsNotNull(generalCameraDescriptor.NextInstructorCameraPISelectable) && selectable == generalCameraDescriptor.NextInstructorCameraPISelectable)
                                generalCameraDescriptor.NextInstructorCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                            else if (selectable == generalCameraDescriptor.NextStudentCameraPISelectable)
                                generalCameraDescriptor.NextStudentCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                            else if (selectable == generalCameraDescriptor.DrivingCameraPISelectable)
                                generalCameraDescriptor.DrivingCameraPOSelectable.GetComponent<Toggle>().isOn = true;
                        }
                    }
                    else
                    {
                        // Picking a PO camera directly breaks the PI-to-PO link, so Clone is
                        // switched off both as a toggle and visually.
                        generalCameraDescriptor.CloneCameraSelectable.GetComponent<Toggle>().isOn = false;
                        ToggleVisualActivation(generalCameraDescriptor.CloneCameraSelectable, false);
                    }
                }
            }
        }
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            generalCameraDescriptor = (HDES_PI_GeneralCamera)descriptor;
            generalCameraDescriptor.DrivingCameraPISelectable.GetComponent<Toggle>().isOn = true;
            generalCameraDescriptor.DrivingCameraPOSelectable.GetComponent<Toggle>().isOn = true;
            generalCameraDescriptor.CloneCameraSelectable.GetComponent<Toggle>().isOn = true;
            ToggleVisualActivation(generalCameraDescriptor.CloneCameraSelectable, true);

            if (ObjectUtil.IsNotNull(generalCameraDescriptor.MinimapSelectable) && ObjectUtil.IsNotNull(_minimapService) && !_minimapService.IsServiceReady)
            {
                _minimapService.OnServiceReady += OnMiniMapServiceReady;
            }
        }

        void OnDisable()
        {
            // Mirrors ShowComponent's subscriptions. The optional Next Instructor buttons are
            // null-checked but, unlike in ShowComponent, their active state is not checked.
            generalCameraDescriptor.NextStudentCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            generalCameraDescriptor.NextStudentCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            if (ObjectUtil.IsNotNull(generalCameraDescriptor.NextInstructorCameraPISelectable))
                generalCameraDescriptor.NextInstructorCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            if (ObjectUtil.IsNotNull(generalCameraDescriptor.NextInstructorCameraPOSelectable))
                generalCameraDescriptor.NextInstructorCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            
            generalCameraDescriptor.FreeCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            generalCameraDescriptor.FreeCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            generalCameraDescriptor.DrivingCameraPISelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            generalCameraDescriptor.DrivingCameraPOSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            generalCameraDescriptor.CloneCameraSelectable.GetComponent<HCOM_PI_CameraButton>().OnClickPISelectable -= OnClickPISelectable;
            if (ObjectUtil.IsNotNull(generalCameraDescriptor.MinimapSelectable as Toggle))
                (generalCameraDescriptor.MinimapSelectable as Toggle).onValueChanged.RemoveListener(OnMinimapValueChanged);
        }

        /// <summary>
        /// The toggle's new value is ignored. Every change counts as a flip of minimapViewable.
        /// </summary>
        void OnMinimapValueChanged(bool value)
        {
            ShowMiniMap();
        }

        void OnMiniMapServiceReady(IService service)
        {
            // Runs once. A minimap switched on before the service was ready is enabled now. If the
            // flag is false, nothing is sent.
            _minimapService.OnServiceReady -= OnMiniMapServiceReady;
            if (minimapViewable)
                _minimapService.EnableMiniMap(minimapViewable);
        }

        void ShowMiniMap()
        {
            // Flips the flag even without a service, so a later ready event can still apply it.
            minimapViewable = !minimapViewable;
            if (ObjectUtil.IsNotNull(_minimapService))
                _minimapService.EnableMiniMap(minimapViewable);
        }
    }
}
