/*
 * Per-vehicle HUD configuration stored as a ScriptableObject asset and serialized through Odin. It
 * holds gauge-bound flags, panel objects, screen indices and a table of panels keyed by PanelType.
 * Most values are private serialized fields set in the inspector and exposed through read-only
 * getters. Panels holds one PanelClass per panel type, and Add and Remove check the key first so
 * duplicates and absent keys never throw. PanelClass carries a panel object and its display
 * options, all readable and writable.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public partial class HUDVehicleData : SerializedScriptableObject {
    
    /// <summary>
    /// Fields in this section have getters only, so other code can read them but only serialization
    /// sets them.
    /// </summary>
    [SerializeField] int _multiplier;
    public int multiplier {
        get => _multiplier;
    }
    
    [SerializeField] bool _keepGasolineAngleInBounds;
    public bool keepGasolineAngleInBounds {
        get => _keepGasolineAngleInBounds;
    }
    [SerializeField] bool _keepHeatAngleInBounds;
    public bool keepHeatAngleInBounds {
        get => _keepHeatAngleInBounds;
    }
    [SerializeField] bool _keepEconometerAngleInBounds;
    public bool keepEconometerAngleInBounds {
        get => _keepEconometerAngleInBounds;
    }
    [SerializeField] bool _keepElectricBatteryAngleInBounds;
    public bool keepElectricBatteryAngleInBounds {
        get => _keepElectricBatteryAngleInBounds;
    }
    
    [SerializeField] GameObject _instructorEventsPanel;
    public GameObject instructorEventsPanel {
        get => _instructorEventsPanel;
    }
    
    [SerializeField] GameObject _telemetryPanel;
    public GameObject telemetryPanel {
        get => _telemetryPanel;
    }
    
    [SerializeField] int _steeringWheel;
    public int steeringWheel {
        get => _steeringWheel;
    }
    
    [SerializeField] GameObject _pivotDashboardVR;
    public GameObject pivotDashboardVR {
        get => _pivotDashboardVR;
    }
    
    [SerializeField] GameObject _additionalIGPanel;
    public GameObject AdditionalIGPanel {
        get => _additionalIGPanel;
    }
    
    [SerializeField] bool _lOGear;
    public bool logear {
        get => _lOGear;
    }
    
    [SerializeField] int _forkMiniCameraMonitorIndex;

    public int ForkMiniCameraMonitorIndex => _forkMiniCameraMonitorIndex;
    
    [SerializeField] GameObject _inGameScreenVR;
    public GameObject InGameScreenVR {
        get => _inGameScreenVR;
    }

    /// <summary>
    /// Starts at -1 rather than 0 when the asset does not set it.
    /// </summary>
    [SerializeField] int _touchScreenDashboardIndex = -1;

    public int TouchScreenDashboardIndex => _touchScreenDashboardIndex;

    /// <summary>
    /// IntStringMap has no initializer, unlike EnumObjectLookup, so it is null unless serialized
    /// data fills it.
    /// </summary>
    [SerializeField]
    public Dictionary<PanelType, PanelClass> IntStringMap;

    /// <summary>
    /// A concrete, non-generic subclass that gives the _panels field a fixed type Unity can
    /// serialize.
    /// </summary>
    [Serializable]
    public class SerializeDictionary : SerializeDictionary<PanelType, PanelClass>
    {
        public SerializeDictionary() : base() { }
    }
    
    /// <summary>
    /// Starts with DASHBOARD and DASHBOARD_VR entries, each holding an empty PanelClass. Data saved
    /// on the asset takes the place of this default.
    /// </summary>
    [DictionaryDrawerSettings(DisplayMode = DictionaryDisplayOptions.Foldout)]
    [SerializeField]
    public Dictionary<PanelType, PanelClass> EnumObjectLookup = new Dictionary<PanelType, PanelClass>()
    {
        {PanelType.DASHBOARD, new PanelClass()},
        {PanelType.DASHBOARD_VR, new PanelClass()}
    };

    /// <summary>
    /// Hidden in the inspector and reached only through Panels, which returns it typed as the
    /// generic base dictionary.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private SerializeDictionary _panels = new SerializeDictionary();

    public Assets.tellador.CommonTools.Utils.SerializeDictionary<PanelType, PanelClass> Panels {
        get => _panels;
    }

    /// <summary>
    /// Adds an empty PanelClass only when the key is absent, so calling it twice with the same type
    /// does not throw.
    /// </summary>
    public void Add(PanelType key) {
        if (!Panels.ContainsKey(key))
            Panels.Add(key, new PanelClass());
    }
    
    /// <summary>
    /// Removes only a key that is present. Removing an absent key does nothing.
    /// </summary>
    public void Remove(PanelType key) {
        if (Panels.ContainsKey(key))
            Panels.Remove(key);
    }

    [Serializable]
    public partial class PanelClass {

        /// <summary>
        /// Each property of PanelClass reads and writes its field directly, with no validation.
        /// </summary>
        [SerializeField] GameObject _panel;

        public GameObject Panel {
            get => _panel;
            set => _panel = value;
        }

        [SerializeField] private bool _showInDynamicTelemetryPanel;

        public bool ShowInDynamicTelemetryPanel {
            get => _showInDynamicTelemetryPanel;
            set => _showInDynamicTelemetryPanel = value;
        }

        [SerializeField] private string _locutionTitle;

        public string LocutionTitle {
            get => _locutionTitle;
            set => _locutionTitle = value;
        }

        [SerializeField] private bool _showInGameScreen;

        public bool ShowInGameScreen {
            get => _showInGameScreen;
            set => _showInGameScreen = value;
        }
        
        public Vector3 LocalPosition {
            get => _localPosition;
            set => _localPosition = value;
        }
        
        public Vector3 LocalScale {
            get => _localScale;
            set => _localScale = value;
        }

        [SerializeField] private bool _overrideAutomaticSystem;

        public bool OverrideAutomaticSystem {
            get => _overrideAutomaticSystem;
            set => _overrideAutomaticSystem = value;
        }
        [SerializeField] private bool _isLeapInteractable;

        public bool IsLeapInteractable {
            get => _isLeapInteractable;
            set => _isLeapInteractable = value;
        }
    }
    
    public enum PanelType {
        DASHBOARD,
        DASHBOARD2,
        DASHBOARD3,
        DASHBOARD_VR,
        INCLINOMETER,
        KEYPAD_HW,
        REARGEAR_CAMERA,
        AIRCONDITIONING,
        CONTROL_PANEL
    }
    
    public enum DustCloudParent {
        vehicle,
        drivingCameraPivot
    }

    /// <summary>
    /// Public field that defaults to vehicle, the first enum member.
    /// </summary>
    public DustCloudParent _dustCloudParent = DustCloudParent.vehicle;

}
