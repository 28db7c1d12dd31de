/*
 * An instructor screen on monitor 2 whose ShowScreen only stores the screen data and builds no
 * descriptor components. Once the vehicle service has a remote vehicle, it spawns the instructor
 * events panel from the remote vehicle's HUD data, stretches the panel over this screen and builds
 * its components. If there is no remote vehicle at initialization, it waits for OnRemoteVehicle
 * and unsubscribes on the first call.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_InstructorScreen : AbstractHScreen
    {
        [Inject]
        protected IVehicleService vehicleService;

        /// <summary>
        /// Guards ShowPanel so that the panel is spawned at most once for this screen.
        /// </summary>
        private bool enabledPanel;
        #region AbstractHScreen
        public override int GetMonitorIndexForThisScreen()
        {
            return 2;
        }

        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background_lines";
        }
        #endregion
        #region IVScreen

        public override void InitializeScreen()
        {
            base.InitializeScreen();
            if(vehicleService.RemoteMotorVehicle == null)
                vehicleService.OnRemoteVehicle += OnRemoteVehicle;
            else
                ShowPanel();
        }

        private void OnRemoteVehicle()
        {
            vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
            ShowPanel();
        }

        public override void ShowScreen(object screenData)
        {
            // The panel's components receive whatever data is stored here when ShowPanel runs; if
            // the panel is spawned during InitializeScreen, that data is still null.
            this.screenData = screenData;
        }

        private void ShowPanel()
        {
            if (!enabledPanel && ObjectUtil.IsNotNull(vehicleService) && ObjectUtil.IsNotNull(vehicleService.RemoteMotorVehicle))
            {
                var panelInstructions = vehicleService.RemoteStaticInfo.HudData.instructorEventsPanel;
                GameObject panelInstructionsClone =
                    container.InstantiatePrefabResource(panelInstructions.name);

                panelInstructionsClone.transform.parent = this.transform;

                RectTransform rectTransform = panelInstructionsClone.GetComponent<RectTransform>();
                // Anchors at 0 and 1 with a zero size delta stretch the panel over the whole rect
                // of this screen.
                rectTransform.anchorMax = Vector2.one;
                rectTransform.anchorMin = Vector2.zero;

                rectTransform.sizeDelta = Vector2.zero;
                rectTransform.localPosition = Vector3.zero;
                rectTransform.localScale = Vector3.one;
                rectTransform.anchoredPosition = Vector2.zero;

                ShowScreenChildInstance(panelInstructionsClone);
                enabledPanel = true;
            }
        }
        #endregion
    }
}
