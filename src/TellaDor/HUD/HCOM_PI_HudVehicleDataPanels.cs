/*
 * Builds the instructor's vehicle telemetry panels from the vehicle's HUDVehicleData. In live mode
 * it waits for the vehicle service to be ready, then for the remote vehicle, and takes the remote
 * HUD data. In replay it waits for the session info, then looks up the session's vehicle by menu
 * key. Both paths end in LoadPanels, which builds everything once. First it builds dynamic panels,
 * each a cloned toggle plus a cloned container holding a prefab. Then it builds static panels in
 * slots listed by the descriptor. DynamicPanelsSetting links each toggle to its container's
 * visibility.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using TellaDor.Services;
using TellaDor.Services.Replay;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_HudVehicleDataPanels : AbstractHComponent
    {
        protected HDES_PI_HudVehicleDataPanels _descriptor;

        [Zenject.Inject]
        protected TellaDor.Services.IContextService _contextService;

        [Zenject.Inject]
        protected IVehicleService _vehicleService;

        [Zenject.Inject]
        protected ISimulatorModes _simulatorModes;

        [Zenject.Inject]
        private IVehicleDatabaseService _vehicleDb;

        [Zenject.Inject]
        private ReplayFileManager _replayFile;

        protected HUDVehicleData _hudVehicleData;
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            _descriptor = (HDES_PI_HudVehicleDataPanels)descriptor;

            if(!(_simulatorModes.Mode == Mode.Replay))
            {
                if (_vehicleService.IsServiceReady)
                    GetHudVehicleData();
                else
                    _vehicleService.OnServiceReady += OnVehicleServiceReady;
            }
            else
            {
                if (ObjectUtil.IsNull(_replayFile.Session))
                    _replayFile.OnSessionInfoLoaded += OnSessionInfoLoaded;
                else
                    GetReplayHudVehicleData();
            }
        }

        /// <summary>
        /// Intentionally empty. The panels are built by the initialization callbacks, not when the
        /// component is shown.
        /// </summary>
        public override void ShowComponent(object screenData)
        {

        }

       
        void OnVehicleServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;
            GetHudVehicleData();
        }
        
        private void GetHudVehicleData()
        {
            if (_vehicleService.RemoteMotorVehicle == null)
                _vehicleService.OnRemoteVehicle += OnRemoteVehicle;
            else
                GetRemoteHudVehicleData();
        }

        private void OnRemoteVehicle()
        {
            _vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
            GetRemoteHudVehicleData();
        }

        private void GetRemoteHudVehicleData()
        {
            _hudVehicleData = _vehicleService.RemoteStaticInfo.HudData;
            LoadPanels();
        }

        private void OnSessionInfoLoaded()
        {
            _replayFile.OnSessionInfoLoaded -= OnSessionInfoLoaded;
            GetReplayHudVehicleData();
        }

        private void GetReplayHudVehicleData()
        {
            // An unknown session vehicle leaves _hudVehicleData null, so LoadPanels builds
            // nothing.
            _hudVehicleData = ObjectUtil.IsNotNull(_vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle)) ? _vehicleDb.GetByMenuKey(_replayFile.Session.Vehicle).HudData : null;
            LoadPanels();
        }

        protected void LoadPanels()
        {
            // In replay the telemetry file must also exist. _loaded makes the build happen only
            // once, even if several ready callbacks reach this point.
            if ((_simulatorModes.Mode != Mode.Replay || ReplayFileManager.Exists(_contextService.GetVariableValue<string>("TelemetryFilePath"))) && !_loaded && !(ObjectUtil.IsNull(_vehicleService) || ObjectUtil.IsNull(_hudVehicleData)))
            {
                _loaded = true;
                LoadDynamicPanels();
                LoadStaticPanels();
            }
        }

        protected bool _loaded = false;

        private void LoadDynamicPanels()
        {
            // Tabs are created in the enumeration order of Panels. Entries not flagged for the
            // dynamic telemetry panel are skipped.
            foreach (KeyValuePair<HUDVehicleData.PanelType, HUDVehicleData.PanelClass> panel in _hudVehicleData.Panels)
            {
                if (!panel.Value.ShowInDynamicTelemetryPanel) continue;                    

                // The template toggle and container are cloned beside their originals, and the
                // clones are activated.
                GameObject toggleInstance = UnityEngine.Object.Instantiate(_descriptor.DynamicToggle.gameObject, Vector3.zero, Quaternion.identity);
                toggleInstance.transform.SetParent(_descriptor.DynamicToggle.transform.parent, true);
                toggleInstance.GetComponentInChildren<Text>().text = Localization.Get(panel.Value.LocutionTitle);
                toggleInstance.SetActive(true);

                GameObject panelContainerInstance = UnityEngine.Object.Instantiate(_descriptor.DynamicPanel, Vector3.zero, Quaternion.identity);
                panelContainerInstance.transform.SetParent(_descriptor.DynamicPanel.transform.parent, true);
                SetDefaultRectTransform(panelContainerInstance);
                panelContainerInstance.SetActive(true);

                // The panel prefab is instantiated through the DI container by the name of the
                // configured panel prefab.
                GameObject resInstance = _container.InstantiatePrefabResource(panel.Value.Panel.name);
                // The scale is set before parenting with worldPositionStays false, so the local
                // 0.42 scale is kept inside the container.
                SetOverrideRectTransform(resInstance);
                resInstance.transform.SetParent(panelContainerInstance.transform, false);

                _dynamicPanelsSettings.Add(new DynamicPanelsSetting(toggleInstance.GetComponent<Toggle>(), panelContainerInstance.GetComponent<CanvasGroup>()));

                LoadDescriptorsToComponents(resInstance);
            }

            if (_dynamicPanelsSettings.Count > 0)
            {
                // The first dynamic panel starts selected. Alpha is also set directly because
                // setting isOn raises no change event when the toggle is already on.
                _dynamicPanelsSettings[0].TogglePanel.isOn = true;
                _dynamicPanelsSettings[0].CanvasGroupPanelContainer.alpha = 1;
            }
            
        }

        private List<DynamicPanelsSetting> _dynamicPanelsSettings = new List<DynamicPanelsSetting>();

        /// <summary>
        /// Virtual, so a subclass can change how static panels are placed.
        /// </summary>
        protected virtual void LoadStaticPanels()
        {
            foreach (HDES_PI_HudVehicleDataPanels.PanelsToInstantiate panel in _descriptor.StaticPanels)
            {
                HUDVehicleData.PanelClass otherPanelClass;
                // Slots whose panel type this vehicle does not define are left empty.
                if (!_hudVehicleData.Panels.TryGetValue(panel.PanelType, out otherPanelClass)) continue;                
                
                GameObject resInstance = _container.InstantiatePrefabResource(otherPanelClass.Panel.name);
                // The stretch is applied before parenting with worldPositionStays false, so the
                // prefab fills its slot's CanvasGroup.
                SetDefaultRectTransform(resInstance);
                resInstance.transform.SetParent(panel.CanvasGroup.transform, false);

                LoadDescriptorsToComponents(resInstance);
            }
        }

        /// <summary>
        /// Anchors the element to all four edges of its parent with zero offset, scale one and zero
        /// position.
        /// </summary>
        private static void SetDefaultRectTransform(GameObject instance)
        {
            RectTransform resRectTransform = instance.GetComponent<RectTransform>();
            resRectTransform.anchorMax = Vector2.one;
            resRectTransform.anchorMin = Vector2.zero;
            resRectTransform.sizeDelta = Vector2.zero;

            resRectTransform.localPosition = Vector3.zero;
            resRectTransform.localScale = Vector3.one;
            resRectTransform.anchoredPosition = Vector2.zero;
        }

        private static void SetOverrideRectTransform(GameObject instance)
        {
            RectTransform resRectTransform = instance.GetComponent<RectTransform>();
            resRectTransform.localScale = new Vector3(0.42f,0.42f,1.0f);
        }
    }

    /// <summary>
    /// Links one dynamic panel's toggle to its container's CanvasGroup.
    /// </summary>
    internal class DynamicPanelsSetting
    {
        public Toggle TogglePanel;

        public CanvasGroup CanvasGroupPanelContainer;

        public DynamicPanelsSetting(Toggle toggle, CanvasGroup canvasGroup)
        {
            TogglePanel = toggle;
            CanvasGroupPanelContainer = canvasGroup;
            // The listener ignores its argument and reads the toggle's current isOn.
            TogglePanel.onValueChanged.AddListener(isOn => { ToggleValueChanged(TogglePanel); });
        }

        private void ToggleValueChanged(Toggle togglePanel)
        {
            // Only alpha changes: on shows the container and off hides it. Interactability and
            // raycast blocking are left as they are.
            CanvasGroupPanelContainer.alpha = togglePanel.isOn ? 1 : 0;
        }
    }
}
