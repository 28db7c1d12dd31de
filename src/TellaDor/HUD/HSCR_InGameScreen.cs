/*
 * The in-game HUD screen. After the base ShowScreen builds the descriptor components, it adds
 * vehicle-specific panels taken from the vehicle service's static HUD data. Each panel prefab is
 * loaded as a resource by name, attached to this screen, and built through
 * ShowScreenChildInstance. Messages are not broadcast. Instead, they are routed by their concrete
 * type to one panel component found among the children.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services.VR;
using VehicleDynamics;
using TellaDor.Services;
using TellaDor.UI;
using VehicleDynamics.Messages;

namespace TellaDor.HUD
{
    public class HSCR_InGameScreen : AbstractHScreen, ICanShowMessages
    {
        [SerializeField]
        private bool _VRScreen;
        [Inject]
        private IVehicleService vehicleService;
        [Inject]
        private IGlobalVRService _globalVrService;

        #region AbstractHScreen
        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background_lines";
        }
        #endregion
        public override bool IsVRScreen { get { return _VRScreen; } }

        #region AbstractScreenMethods
        public override void InitializeScreen()
        {
            base.InitializeScreen();
        }

        public override void ShowScreen(object screenData)
        {
            base.ShowScreen(screenData);

            GameObject customIGPanel = vehicleService.StaticInfo.HudData.AdditionalIGPanel;
            if (customIGPanel != null)
            {
                // The panel is instantiated from Resources by its prefab's name, so a prefab with
                // that name must be loadable there. Passing worldPositionStays false keeps the
                // panel's prefab-local layout under this screen.
                var IGScreen = container.InstantiatePrefabResource(customIGPanel.name);
                IGScreen.transform.SetParent(transform, false);
                ShowScreenChildInstance(IGScreen);
            }

            foreach (var hudPanel in vehicleService.StaticInfo.HudData.Panels)
            {
                // Panels not marked for the in-game screen are skipped, as are panels flagged to
                // override the automatic spawning here.
                if (hudPanel.Value.ShowInGameScreen == false || hudPanel.Value.OverrideAutomaticSystem == true)
                    continue;
                var iGPanelInstance = container.InstantiatePrefabResource(hudPanel.Value.Panel.name);
                // Assigning parent keeps the world transform, so the local position and scale from
                // the HUD data are applied afterwards.
                iGPanelInstance.transform.parent = transform;
                iGPanelInstance.transform.localPosition = hudPanel.Value.LocalPosition;
                iGPanelInstance.transform.localScale = hudPanel.Value.LocalScale;
                ShowScreenChildInstance(iGPanelInstance);
            }
        }

        private void SpawnInGameScreens(out GameObject inGameScreen, out GameObject inGameScreenVR)
        {
            inGameScreen = null;
            inGameScreenVR = null;
            int inGameScreenVersion = SelectInGameScreensToInstantiate();
            if ((inGameScreenVersion & (int)IGSCrVersion.v2D) == (int)IGSCrVersion.v2D)
            {
                inGameScreen = container.InstantiatePrefabResource("InGameScreen");
            }

            if ((inGameScreenVersion & (int)IGSCrVersion.vVR) == (int)IGSCrVersion.vVR)
            {
                GameObject inGameScreenVrPrefab = vehicleService.StaticInfo.HudData.InGameScreenVR;
                if (inGameScreenVrPrefab == null)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the combined flags, so both the 2D and the VR bit tests in SpawnInGameScreens
        /// succeed.
        /// </summary>
        private int SelectInGameScreensToInstantiate()
        {
            return (int)(IGSCrVersion.v2D | IGSCrVersion.vVR);
        }
        #endregion
        /// <summary>
        /// With no argument, it shows an indication message built from an empty string.
        /// </summary>
        public void ShowMessage()
        {
            ShowMessage(string.Empty);
        }

        /// <summary>
        /// Plain text is wrapped in an IndicationMessageData with an empty second argument, so it
        /// reaches the indications panel.
        /// </summary>
        public void ShowMessage(string message)
        {
            ShowMessage(new IndicationMessageData(message, string.Empty));
        }

        /// <summary>
        /// An indication goes to the first active HCOM_IG_IndicationsPanel among the children. A
        /// pedal indication goes to HCOM_PedalIndicationPanel, which is searched including inactive
        /// objects. Any other message type is ignored.
        /// </summary>
        public void ShowMessage(IHUDMessage message)
        {
            if (message is IndicationMessageData)
                GetComponentInChildren<HCOM_IG_IndicationsPanel>().ShowMessage(message);
            else if (message is PedalIndicationMessageData)
                GetComponentInChildren<HCOM_PedalIndicationPanel>(true).ShowMessage(message);
        }

        /// <summary>
        /// Only the indications panel is cleared; the pedal indication panel is left as it is.
        /// </summary>
        public void HideMessage()
        {
            GetComponentInChildren<HCOM_IG_IndicationsPanel>().HideMessage();
        }

        public void HideMessage(IHUDMessage message)
        {
            if (message is IndicationMessageData)
                GetComponentInChildren<HCOM_IG_IndicationsPanel>().HideMessage(message);
            else if (message is PedalIndicationMessageData)
                GetComponentInChildren<HCOM_PedalIndicationPanel>(true).HideMessage(message);
        }
    }
}
