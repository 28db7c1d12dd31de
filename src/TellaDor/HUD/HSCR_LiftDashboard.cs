/*
 * A dashboard screen on monitor 0 that spawns the vehicle's dashboard panel in place of the base
 * descriptor pass. In VR the DASHBOARD_VR prefab is placed under a pivot attached to the main
 * vehicle. Otherwise the DASHBOARD prefab is parented to this screen. Either way, the panel's
 * components are built through ShowScreenChildInstance.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Services.VR;
using TellaDor.Utils;

namespace TellaDor.HUD
{
    public class HSCR_LiftDashboard : AbstractHScreen
    {
        [Inject]
        protected IVehicleService vehicleService;
        [Inject]
        protected IGlobalVRService globalVrService;

        #region AbstractHScreen
        public override int GetMonitorIndexForThisScreen()
        {
            return 0;
        }

        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }
        #endregion

        #region IVScreen

        public override void InitializeScreen()
        {
            base.InitializeScreen();
        }

        public override void ShowScreen(object screenData)
        {
            // This checks the DASHBOARD entry even when VR is active, so the VR dashboard appears
            // only if the non-VR panel prefab is also set.
            if (vehicleService.StaticInfo.HudData.Panels[HUDVehicleData.PanelType.DASHBOARD].Panel == null)
                return;

            GameObject instance = SpawnDashboard();
            ShowScreenChildInstance(instance);
        }

        private GameObject SpawnDashboard()
        {
            GameObject pivot = SpawnPivot();
            GameObject instancePrefab =
                globalVrService.IsVR()
                    ? vehicleService.StaticInfo.HudData.Panels[HUDVehicleData.PanelType.DASHBOARD_VR].Panel
                    : vehicleService.StaticInfo.HudData.Panels[HUDVehicleData.PanelType.DASHBOARD].Panel;

            GameObject instance = container.InstantiatePrefab(instancePrefab);

            if (!globalVrService.IsVR())
                instance.transform.parent = transform;
            else
                SetVRPivot(pivot, instance);
            return instance;
        }

        private GameObject SpawnPivot()
        {
            GameObject prefab = vehicleService.StaticInfo.HudData.pivotDashboardVR;
            GameObject instance = container.InstantiatePrefab(prefab);
            vehicleService.MainVehicle.AddChild(instance.transform);
            return instance;
        }

        private void SetVRPivot(GameObject vrPivot, GameObject instance)
        {
            // The local values are read before reparenting, because assigning parent keeps the
            // world transform and changes the local values. They are then reapplied so the panel
            // keeps its prefab offsets relative to the pivot.
            Vector3 localPos = instance.transform.localPosition;
            Quaternion localRot = instance.transform.localRotation;
            Vector3 localScale = instance.transform.localScale;

            instance.transform.parent = vrPivot.transform;
            TransformUtilities.SetLocalValues(instance.transform, localPos, localRot, localScale);

        }

        public override void HideScreen()
        {
            base.HideScreen();
        }

        #endregion
    }
}
