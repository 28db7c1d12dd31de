/*
 * Popup for adjusting the position and scale of each HUD monitor held by the GUI root component. A
 * dropdown picks the monitor, and four sliders show its absolute position and scale. Each slider
 * change is turned back into an offset, measured from the monitor's local position or from a scale
 * of 1, and applied to its RectTransform at once. Reset buttons reload values from the stored
 * monitor configuration. SaveMonitorSettings writes every monitor's offsets to an XML file and
 * closes the popup. While the popup is open, input moves from BabelInputModule to a
 * StandaloneInputModule, and the earlier selection is restored on exit.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TellaDor.HUD
{
    public class HMonitorSettings : COM_Popup
    {

        public Dropdown monitorDropdown;

        public Slider posXSlider;
        public Slider posYSlider;
        public Slider scaleXSlider;
        public Slider scaleYSlider;

        public Text dropdownValueLabel;
        public Text posXValueLabel;
        public Text posYValueLabel;
        public Text scaleXValueLabel;
        public Text scaleYValueLabel;

        /// <summary>
        /// Selection held before the popup opened; ExitMonitorSettings gives focus back to it.
        /// </summary>
        private GameObject selectedGameObject;
        public Button resetPosXValueButton;
        public Button resetPosYValueButton;
        public Button resetScaleXValueButton;
        public Button resetScaleYValueButton;
        public Button resetAllButton;
        public Button resetMonitorButton;

        /// <summary>
        /// GUI root component that owns the monitors. It is set in PostInject, or later in
        /// OnServiceReady if the GUI service was not ready. The handlers use it without checks, so
        /// they rely on it being set first.
        /// </summary>
        private PseudoSimescarGUIService root;

        private IConfiguration _configuration;

        /// <summary>
        /// Monitor count read from the Configuration_AvailableMonitors setting. It sets how many
        /// dropdown entries AddMonitors creates, while ResetAllValues loops over root.numMonitors
        /// instead.
        /// </summary>
        private int _numMonitors;

        protected void Awake()
        {
            
            // Each listener ignores the value it is passed. ValueLabelChangeCheck reads the
            // control itself, updates the label and pushes the change onto the selected monitor.
            monitorDropdown.onValueChanged.AddListener(a =>
            {
                ValueLabelChangeCheck(monitorDropdown, dropdownValueLabel);
            });

            posXSlider.onValueChanged.AddListener(a =>
            {
                ValueLabelChangeCheck(posXSlider, posXValueLabel);
            });

            posYSlider.onValueChanged.AddListener(a =>
            {
                ValueLabelChangeCheck(posYSlider, posYValueLabel);
            });

            scaleXSlider.onValueChanged.AddListener(a =>
            {
                ValueLabelChangeCheck(scaleXSlider, scaleXValueLabel);
            });

            scaleYSlider.onValueChanged.AddListener(a =>
            {
                ValueLabelChangeCheck(scaleYSlider, scaleYValueLabel);
            });

            // Each reset button restores one value of the monitor chosen in the dropdown.
            resetPosXValueButton.onClick.AddListener(() =>
            {
                ResetValue(resetPosXValueButton);
            });

            resetPosYValueButton.onClick.AddListener(() =>
            {
                ResetValue(resetPosYValueButton);
            });

            resetScaleXValueButton.onClick.AddListener(() =>
            {
                ResetValue(resetScaleXValueButton);
            });

            resetScaleYValueButton.onClick.AddListener(() =>
            {
                ResetValue(resetScaleYValueButton);
            });
            
            resetAllButton.onClick.AddListener(() =>
            {
                ResetAllValues();
            });

            resetMonitorButton.onClick.AddListener(() =>
            {
                ResetMonitorValue();
            });
        }

        private void ResetAllValues()
        {
            // The selected monitor is reset through its sliders, so the change reaches the screen
            // through the slider listeners; every other monitor is reset by the root directly.
            for (int i = 0; i < root.numMonitors; i++)
            {
                if (i == monitorDropdown.value)
                    ResetMonitorValue(i);
                else
                    root.resetConfigurationMonitor(i);
            }
        }

        private void ResetMonitorValue(int monitor)
        {
            // Slider values are absolute: the stored offset plus the monitor's local position.
            // Example: a stored posX of 12 with local x 300 gives 312, which the slider listener
            // turns back into an offset of 12.
            posXSlider.value = float.Parse(root.GetMonitorsConfiguration(monitor.ToString()).posX) + root.GetMonitor(monitor).m_localPosition.x;            
            posYSlider.value = float.Parse(root.GetMonitorsConfiguration(monitor.ToString()).posY) + root.GetMonitor(monitor).m_localPosition.y;            
            // Scale sliders show 1 plus the stored offset; for example, a stored scaleX of 0.1
            // gives 1.1.
            scaleXSlider.value = float.Parse(root.GetMonitorsConfiguration(monitor.ToString()).scaleX) + 1.0f;            
            scaleYSlider.value = float.Parse(root.GetMonitorsConfiguration(monitor.ToString()).scaleY) + 1.0f;            
        }

        private void ResetMonitorValue()
        {
            ResetMonitorValue(monitorDropdown.value);
        }

        private void ResetValue(Selectable selectable)
        {
            // Only Button arguments are handled, and the button is matched by reference to pick
            // which single slider to reset.
            if (selectable.GetType().Equals(typeof(Button)))
            {
                if (selectable == resetPosXValueButton)
                {
                    posXSlider.value = float.Parse(root.GetMonitorsConfiguration(monitorDropdown.value.ToString()).posX) + root.GetMonitor(monitorDropdown.value).m_localPosition.x;
                }
                else if (selectable == resetPosYValueButton)
                {
                    posYSlider.value = float.Parse(root.GetMonitorsConfiguration(monitorDropdown.value.ToString()).posY) + root.GetMonitor(monitorDropdown.value).m_localPosition.y;
                }
                else if (selectable == resetScaleXValueButton)
                {
                    scaleXSlider.value = float.Parse(root.GetMonitorsConfiguration(monitorDropdown.value.ToString()).scaleX) + 1.0f;
                }
                else if (selectable == resetScaleYValueButton)
                {
                    scaleYSlider.value = float.Parse(root.GetMonitorsConfiguration(monitorDropdown.value.ToString()).scaleY) + 1.0f;
                }
            }
        }

        /// <summary>
        /// Zenject calls this after injection. It stores the GUI service and reads the monitor
        /// count. If the service is not ready yet, the root lookup is deferred to its ready event.
        /// </summary>
        [Inject]
        private void PostInject(IConfiguration configuration, TellaDor.Services.IGUIService GUIService)
        {
            _configuration = configuration;
            _guiService = GUIService;
            _configuration.TryGetValue("Configuration_AvailableMonitors", out _numMonitors);

            if (_guiService.IsServiceReady)
            {
                root = _guiService.GetUIRoot().GetComponent<PseudoSimescarGUIService>();
            }
            else
            {
                _guiService.OnServiceReady += OnServiceReady;
            }
        }

        private void AddMonitors()
        {
            // Options are rebuilt on every load and labelled 0 up to _numMonitors - 1, so an
            // option's index equals its monitor number.
            monitorDropdown.ClearOptions();

            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

            for (int i = 0; i < _numMonitors; i++)
                list.Add(i.ToString());

            monitorDropdown.AddOptions(list);
        }

        private void OnServiceReady(IService service)
        {
            root = _guiService.GetUIRoot().GetComponent<PseudoSimescarGUIService>();
        }

        private void ValueLabelChangeCheck(Selectable selectable, Text label)
        {
            // The exact runtime type is compared, so a subclass of Slider or Dropdown matches
            // neither branch and nothing happens.
            if(selectable.GetType().Equals(typeof(Slider)))
            {
                label.text = ((Slider)selectable).value.ToString();
                if(selectable == posXSlider)
                {
                    // Only the offset is stored: slider value minus local position, with the other
                    // axis kept. Example: slider 312 with local x 300 stores an offset x of 12.
                    root.GetMonitor(monitorDropdown.value).m_offsetPosition = new Vector3(posXSlider.value - root.GetMonitor(monitorDropdown.value).m_localPosition.x, root.GetMonitor(monitorDropdown.value).m_offsetPosition.y, 0);
                }
                else if (selectable == posYSlider)
                {
                    root.GetMonitor(monitorDropdown.value).m_offsetPosition = new Vector3(root.GetMonitor(monitorDropdown.value).m_offsetPosition.x, posYSlider.value - root.GetMonitor(monitorDropdown.value).m_localPosition.y, 0);
                }
                else if (selectable == scaleXSlider)
                {
                    // Scale offsets are relative to 1, so a slider at 1.25 stores 0.25 and keeps
                    // the current y offset.
                    root.GetMonitor(monitorDropdown.value).m_offsetScale = new Vector3(scaleXSlider.value - 1, root.GetMonitor(monitorDropdown.value).m_offsetScale.y, 0);
                }
                else if (selectable == scaleYSlider)
                {
                    root.GetMonitor(monitorDropdown.value).m_offsetScale = new Vector3(root.GetMonitor(monitorDropdown.value).m_offsetScale.x, scaleYSlider.value - 1, 0);
                }
                // localPosition and anchoredPosition are both set to local position plus offset. z
                // keeps the local position's z, and scale z is fixed at 1.
                root.GetMonitor(monitorDropdown.value).gameObject.GetComponent<RectTransform>().localPosition = new Vector3(root.GetMonitor(monitorDropdown.value).m_localPosition.x + root.GetMonitor(monitorDropdown.value).m_offsetPosition.x, root.GetMonitor(monitorDropdown.value).m_localPosition.y + root.GetMonitor(monitorDropdown.value).m_offsetPosition.y, root.GetMonitor(monitorDropdown.value).m_localPosition.z);
                root.GetMonitor(monitorDropdown.value).gameObject.GetComponent<RectTransform>().localScale = new Vector3(root.GetMonitor(monitorDropdown.value).m_offsetScale.x + 1, root.GetMonitor(monitorDropdown.value).m_offsetScale.y + 1, 1);
                root.GetMonitor(monitorDropdown.value).gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(root.GetMonitor(monitorDropdown.value).m_localPosition.x + root.GetMonitor(monitorDropdown.value).m_offsetPosition.x, root.GetMonitor(monitorDropdown.value).m_localPosition.y + root.GetMonitor(monitorDropdown.value).m_offsetPosition.y);
            }
            else if (selectable.GetType().Equals(typeof(Dropdown)))
            {
                // Choosing another monitor loads its absolute position and scale into the sliders.
                // Each slider whose value differs then fires its listener, which reapplies the
                // value to that monitor.
                label.text = ((Dropdown)selectable).value.ToString();
                ValueChangeCheck(posXSlider, posXValueLabel, root.GetMonitor(((Dropdown)selectable).value).m_localPosition.x + root.GetMonitor(((Dropdown)selectable).value).m_offsetPosition.x);
                ValueChangeCheck(posYSlider, posYValueLabel, root.GetMonitor(((Dropdown)selectable).value).m_localPosition.y + root.GetMonitor(((Dropdown)selectable).value).m_offsetPosition.y);
                ValueChangeCheck(scaleXSlider, scaleXValueLabel, 1 + root.GetMonitor(((Dropdown)selectable).value).m_offsetScale.x);
                ValueChangeCheck(scaleYSlider, scaleYValueLabel, 1 + root.GetMonitor(((Dropdown)selectable).value).m_offsetScale.y);
            }
        }

        /// <summary>
        /// Sets the control's value; a changed value fires the control's own listener, which
        /// updates its label. For a dropdown the float is cast to int, dropping any fraction.
        /// </summary>
        private void ValueChangeCheck(Selectable selectable, Text label, float value)
        {
            if (selectable is Slider)
                ((Slider)selectable).value = value;
            else if (selectable is Dropdown)
                ((Dropdown)selectable).value = (int)value;
        }

        public override void Show(IPopupData data)
        {
            // Remembers the current selection, or the first selected object when nothing is
            // selected, so ExitMonitorSettings can restore focus.
            selectedGameObject = EventSystem.current.currentSelectedGameObject != null ? EventSystem.current.currentSelectedGameObject : EventSystem.current.firstSelectedGameObject;
            EventSystem.current.firstSelectedGameObject = selectedGameObject;
            // The data is cast with as, so a different popup data type becomes null rather than
            // throwing.
            var paramsPopupData = data as ExerciseParamsPopupData;
            base.Show(paramsPopupData);
            LoadMonitorSettings(paramsPopupData);
        }

        public override void Show(IPopupData data, System.Func<string, bool> callback)
        {
            selectedGameObject = EventSystem.current.currentSelectedGameObject != null ? EventSystem.current.currentSelectedGameObject : EventSystem.current.firstSelectedGameObject;
            EventSystem.current.firstSelectedGameObject = selectedGameObject;
            var paramsPopupData = data as ExerciseParamsPopupData;
            base.Show(data, callback);
            LoadMonitorSettings(paramsPopupData);
        }

        private void LoadMonitorSettings(ExerciseParamsPopupData paramsPopupData)
        {
            // Input moves to a StandaloneInputModule while the popup is open, and the module is
            // added on first use; ExitMonitorSettings reverses this.
            EventSystem.current.gameObject.GetComponent<BabelInputModule>().enabled = false;

            if (EventSystem.current.gameObject.GetComponent<StandaloneInputModule>() == null)
                EventSystem.current.gameObject.AddComponent<StandaloneInputModule>();
            else
                EventSystem.current.gameObject.GetComponent<StandaloneInputModule>().enabled = true;

            AddMonitors();

            // Monitor 0 is selected and its values are pushed straight into the sliders. This
            // matters because the dropdown listener does not fire when the value was already 0.
            ValueChangeCheck(monitorDropdown, dropdownValueLabel, 0);
            ValueChangeCheck(posXSlider, posXValueLabel, root.GetMonitor(0).m_localPosition.x + root.GetMonitor(0).m_offsetPosition.x);
            ValueChangeCheck(posYSlider, posYValueLabel, root.GetMonitor(0).m_localPosition.y + root.GetMonitor(0).m_offsetPosition.y);
            ValueChangeCheck(scaleXSlider, scaleXValueLabel, 1 + root.GetMonitor(0).m_offsetScale.x);
            ValueChangeCheck(scaleYSlider, scaleYValueLabel, 1 + root.GetMonitor(0).m_offsetScale.y);
        }

        public void SaveMonitorSettings()
        {
            // Writes to configuration/data/ConfigurationMonitors.xml under Application.dataPath,
            // then closes the popup and restores input.
            HMonitorContainer.SaveConfigFile(MonitorParametersTranslator(), Application.dataPath + "/configuration/data/ConfigurationMonitors.xml");
            ExitMonitorSettings();
        }

        private HMonitorContainer MonitorParametersTranslator()
        {
            HMonitorContainer container = new HMonitorContainer();
            System.Collections.Generic.List<HMonitor> monitorList = new System.Collections.Generic.List<HMonitor>();
            // Only offsets are saved, matching what the reset methods add back to the local
            // position and to 1. Each value is converted with System.Convert.ToString.
            foreach (HUDMonitor monitor in root.GetMonitors)
            {
                monitorList.Add(new HMonitor(
                    monitor.Id.ToString(),
                    System.Convert.ToString(monitor.m_offsetPosition.x),
                    System.Convert.ToString(monitor.m_offsetPosition.y),
                    System.Convert.ToString(monitor.m_offsetScale.x),
                    System.Convert.ToString(monitor.m_offsetScale.y)            
                    ));
            }
            container.Monitors = monitorList;

            return container;
        }

        public void ExitMonitorSettings()
        {
            // Relies on LoadMonitorSettings having added the StandaloneInputModule. It then
            // switches input back to BabelInputModule and restores the selection remembered in
            // Show.
            _guiService.CloseLastPopup();
            EventSystem.current.gameObject.GetComponent<StandaloneInputModule>().enabled = false;
            EventSystem.current.gameObject.GetComponent<BabelInputModule>().enabled = true;
            EventSystem.current.firstSelectedGameObject = selectedGameObject;
            EventSystem.current.SetSelectedGameObject(selectedGameObject);
        }
    }
}
