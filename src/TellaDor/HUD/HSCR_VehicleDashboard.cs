/*
 * Places the vehicle's HUD dashboard panels on screen, or on a VR pivot when the screen is a VR
 * screen. ShowScreen reads configuration to decide whether to skip, destroy itself or spawn
 * panels, and spawning can resize and reposition them. Spawning may clear _isDashboardFull; in
 * that case the panels fade with the camera pivot through a subscription that HideScreen later
 * removes. When a Leap interaction factory is injected, each spawned panel's interactable widgets
 * are handed to it.
 */
using DG.Tweening;
using TellaDor.Services;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.VR;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_VehicleDashboard : AbstractHScreen
    {
        /// <summary>
        /// Supplies the HUD panel prefabs, the dashboard offsets and the vehicle model used for
        /// pivot parenting.
        /// </summary>
        [Inject] VehicleDynamics.IVehicleService _vehicleService;
        [Inject] IAWSCameraService cameraService;
        [Inject] IOutputService _outputService;
        /// <summary>
        /// Optional injections. Either may be null, and every use checks for that first.
        /// </summary>
        [Inject(Optional = true)] VRUILeapInteractionManager.VRUILeapInteractionManagerFactory _leapInteractSystemFactory;
        [Inject(Optional = true)] Services.VR.IGlobalVRService _globalVRService;

        /// <summary>
        /// Stays true unless SpawnDashboards finds an in-game panel while the configuration reports
        /// no dashboard screen. While false, ShowScreen subscribes to camera pivot changes and
        /// HideScreen unsubscribes.
        /// </summary>
        private bool _isDashboardFull = true;
        private List<CanvasGroup> _dashboardCanvasGroup = new List<CanvasGroup>();

        [SerializeField]
        private bool _isVrScreen;
        public override bool IsVRScreen => _isVrScreen;

        /// <summary>
        /// Reads the monitor index from configuration and returns -1 when the key is absent.
        /// ShowScreen treats -1 as a signal to remove this component.
        /// </summary>
        public override int GetMonitorIndexForThisScreen()
        {
            if (_configuration.TryGetValue("Product_Dashboard_screen", out int result))
                return result;

            return -1;
        }

        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        /// <summary>
        /// In VR, every call spawns a new pivot instance and returns its transform; otherwise this
        /// component's own transform is used.
        /// </summary>
        public override Transform GetRootPivot()
        {
            Transform rootPivot = transform;
            if (IsVRScreen) rootPivot = SpawnPivotVR().transform;

            return rootPivot;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }

        public override void ShowScreen(object screenData)
        {
            // With touch-screen dashboards configured, nothing is spawned here.
            if (UsesTouchScreen())
                return;

            if (GetMonitorIndexForThisScreen() == -1)
            {
                // DestroyImmediate(this) removes only this component; its GameObject stays in the
                // scene.
                DestroyImmediate(this);
                return;
            }

            // Spawning must come before the _isDashboardFull check below, because SpawnDashboards
            // is what may set the flag to false.
            List<GameObject> spawnedDashboards = IsVRScreen ? SpawnDashboardsVr() : SpawnDashboards();

            if (!_isDashboardFull)
            {
                cameraService.OnCameraPivotChanged += CameraServiceOnCameraPivotChanged;
                foreach (GameObject dashboard in spawnedDashboards)
                {
                    // Collects each panel's CanvasGroup so the pivot handler can fade all panels
                    // together.
                    _dashboardCanvasGroup.Add(dashboard.GetComponent<CanvasGroup>());
                }
            }

            foreach (var spawnedDashboard in spawnedDashboards)
            {
                ShowScreenChildInstance(spawnedDashboard);
            }

            if (_leapInteractSystemFactory != null)
            {
                foreach (var spawnedDashboard in spawnedDashboards)
                {
                    var widgets = spawnedDashboard.GetComponentsInChildren<AbstractHComponent>();
                    var vrInteractables = widgets.OfType<IVRLeapInteractable>().ToArray();
                    var leapInteractSystem = _leapInteractSystemFactory.Create(vrInteractables);
                }
            }
        }

        private void CameraServiceOnCameraPivotChanged(ILogicCamera camera, Services.AWSCamera.Pivot pivot,
            Services.AWSCamera.PIVOT_TYPE type)
        {
            foreach (CanvasGroup dashboardCanvasGroup in _dashboardCanvasGroup)
            {
                // Panels are fully visible only from the DRIVING pivot; every other pivot type
                // sets their alpha to 0.
                dashboardCanvasGroup.alpha = type.Equals(Services.AWSCamera.PIVOT_TYPE.DRIVING)
                    ? 1
                    : 0;
            }
        }

        private List<GameObject> SpawnDashboards()
        {
            List<GameObject> spawnedDashboards = new List<GameObject>();

            foreach (var hudDataPanel in _vehicleService.StaticInfo.HudData.Panels)
            {
                // Only these three panel types are spawned here; DASHBOARD_VR panels are handled
                // by SpawnDashboardsVr.
                if (hudDataPanel.Key == HUDVehicleData.PanelType.CONTROL_PANEL
                    || hudDataPanel.Key == HUDVehicleData.PanelType.DASHBOARD2
                    || hudDataPanel.Key == HUDVehicleData.PanelType.DASHBOARD3)
                {
                    // Instantiating through the container lets the panel's components receive
                    // injected dependencies.
                    GameObject instance = container.InstantiatePrefab(hudDataPanel.Value.Panel);
                    // Assigning transform.parent keeps the world pose, so the local rotation is
                    // reset to identity afterwards.
                    instance.transform.parent = transform;
                    instance.transform.localRotation = Quaternion.identity;

                    if (hudDataPanel.Value.ShowInGameScreen)
                    {
                        // Only an explicit configured value of 0 triggers repositioning. If the
                        // key is missing, the prefab's position and scale are left as they are.
                        if (_configuration.TryGetValue("Configuration_HasDashboardScreen", out float result) && result == 0)
                        {
                            _isDashboardFull = false;
                            UpdatePosition(hudDataPanel, instance);
                            UpdateScale(hudDataPanel, instance);
                        }
                    }

                    spawnedDashboards.Add(instance);
                }
            }

            return spawnedDashboards;
        }

        private void UpdatePosition(KeyValuePair<HUDVehicleData.PanelType, HUDVehicleData.PanelClass> hudDataPanel, GameObject instance)
        {
            var position = new Vector3(
                hudDataPanel.Value.LocalPosition.x,
                hudDataPanel.Value.LocalPosition.y,
                hudDataPanel.Value.LocalPosition.z);

            VehicleDynamics.DashboardSettings.Settings settings = _vehicleService.StaticInfo.MotorVehicle.SerializedSettings.DashboardSettings;

            // X is shifted rather than replaced. For example, a LocalPosition x of 0.2 with a PosX
            // of 0.1 and an OffsetPosX of 0.05 gives 0.35. A configured value of 0 skips the
            // shift, including the vehicle offset.
            if (_configuration.TryGetValue("Configuration_DashboardPosX", out float dashboardPosX)
                && dashboardPosX != 0.0f)
                position.x += dashboardPosX + settings.OffsetPosX;

            // Unlike x, y is replaced. A PosY of 0.3 with an OffsetPosY of 0.02 gives 0.32
            // whatever the prefab's y was.
            if (_configuration.TryGetValue("Configuration_DashboardPosY", out float dashboardPosY)
                && dashboardPosY != 0.0f)
                position.y = dashboardPosY + settings.OffsetPosY;

            instance.transform.localPosition = position;
        }

        private void UpdateScale(KeyValuePair<HUDVehicleData.PanelType, HUDVehicleData.PanelClass> hudDataPanel, GameObject instance)
        {
            // A configured scale of 2 gives (2, 2, 1), so depth stays at 1. A missing key or a
            // value of exactly 1 falls back to the panel's own LocalScale.
            if (_configuration.TryGetValue("Configuration_DashboardScale", out float dashboardScale)
                && dashboardScale != 1.0f)
                instance.transform.localScale = new Vector3(dashboardScale, dashboardScale, 1.0f);
            else
                instance.transform.localScale = hudDataPanel.Value.LocalScale;
        }

        /// <summary>
        /// Returns true only when the key exists with a non-zero value. A missing key, or any
        /// exception during the read, is treated as no touch screen.
        /// </summary>
        private bool UsesTouchScreen()
        {
            try
            {
                if (!_configuration.TryGetValue("Configuration_Uses_TouchScreenDashboards", out int result))
                    return false;

                return result != 0;
            }
            catch
            {
                return false;
            }
        }

        private List<GameObject> SpawnDashboardsVr()
        {
            List<GameObject> spawnedDashboards = new List<GameObject>();
            // Yields an empty list unless VR is active and this is a VR screen, so nothing gets
            // spawned or faded in that case.
            if (_GUIService.IsVRActive && IsVRScreen)
            {
                foreach (var hudDataPanel in _vehicleService.StaticInfo.HudData.Panels)
                {
                    if (hudDataPanel.Key == HUDVehicleData.PanelType.DASHBOARD_VR)
                    {
                        GameObject instance = container.InstantiatePrefab(hudDataPanel.Value.Panel);
                        instance.transform.parent = transform;

                        if (_globalVRService != null)
                        {
                            Vector3 calibratedPos = _globalVRService.GetCalibratedPosition(CalibrableObject.CalibrablePiece.VehicleDashboard);
                            // INVALID_POSITION marks a piece that has not been calibrated; it
                            // falls back to the parent's origin.
                            instance.transform.localPosition = calibratedPos != CalibrableObject.INVALID_POSITION ? calibratedPos : Vector3.zero;

                            Vector3 calibratedRotation = _globalVRService.GetCalibratedRotation(CalibrableObject.CalibrablePiece.VehicleDashboard);
                            // The rotation is compared against the same INVALID_POSITION marker
                            // before being converted from Euler angles.
                            instance.transform.localRotation = calibratedRotation != CalibrableObject.INVALID_POSITION ? Quaternion.Euler(calibratedRotation) : Quaternion.identity;
                        }
                        else
                        {
                            instance.transform.localPosition = Vector3.zero;
                            instance.transform.localRotation = Quaternion.identity;
                        }

                        instance.transform.localScale = Vector3.one;

                        spawnedDashboards.Add(instance);
                    }
                }
            }

            return spawnedDashboards;
        }

        private GameObject SpawnPivotVR()
        {
            GameObject pivotDashboardPrefab = _vehicleService.StaticInfo.HudData.pivotDashboardVR;
            // The prefab's own pose is read before instantiation, to be applied later as a local
            // pose under a parent on the vehicle model.
            Vector3 dashboardPosition = pivotDashboardPrefab.transform.position;
            Quaternion dashboardRotation = pivotDashboardPrefab.transform.rotation;

            GameObject cameraPivot = container.InstantiatePrefab(pivotDashboardPrefab);
            // The fresh instance's local pose is captured so it can be restored after reparenting
            // to the handlebar.
            Vector3 localPosition = cameraPivot.transform.localPosition;
            Quaternion localRotation = cameraPivot.transform.localRotation;

            HandlebarDescriptor handlebarDescriptor = _vehicleService.MainVehicle.Model3D.GetComponent<HandlebarDescriptor>();

            if (handlebarDescriptor)
            {
                // The transform.parent setter keeps the world pose, so the captured local values
                // are written back to follow the handlebar.
                cameraPivot.transform.parent = handlebarDescriptor.handlebar;
                cameraPivot.transform.localPosition = localPosition;
                cameraPivot.transform.localRotation = localRotation;
            }
            else
            {
                CameraParentDescriptor cameraParentDescriptor = _vehicleService.MainVehicle.Model3D.GetComponent<CameraParentDescriptor>();

                if (cameraParentDescriptor != null)
                    cameraPivot.transform.SetParent(cameraParentDescriptor.CameraPivotParent.transform);
                else
                    cameraPivot.transform.SetParent(_vehicleService.MainVehicle.Model3D.transform);

                // Here the prefab's world pose is reused as an offset relative to the chosen
                // parent.
                cameraPivot.transform.localPosition = dashboardPosition;
                cameraPivot.transform.localRotation = dashboardRotation;
            }

            return cameraPivot;
        }

        public override void GoBack() { }

        public override void GoFront() { }

        /// <summary>
        /// Runs the base hide logic first, then drops the pivot subscription under the same
        /// condition that added it.
        /// </summary>
        public override void HideScreen()
        {
            base.HideScreen();

            if (!_isDashboardFull)
            {
                cameraService.OnCameraPivotChanged -= CameraServiceOnCameraPivotChanged;
            }

            // ShowScreen returns early in touch-screen mode, but this Babel parameter is still
            // sent on hide.
            if (UsesTouchScreen())
            {
                _outputService.ChangeBabelModuleParameter(Babel.WIDGETS.BUTTONS, 0);
            }
        }
    }
}
