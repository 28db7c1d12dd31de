/*
 * Shared HUD settings as named values: timings, prefab and resource keys, button sprite names for
 * each state, status and traffic-light colors, and atlas and icon names. The strings are const, so
 * their values are fixed into the code that uses them at compile time. The colors are mutable
 * static fields that any code can reassign.
 */
using System;
using UnityEngine;

public class HUDDefaultConstants {

    #region TIMES

    /// <summary>
    /// Timing values for HUD animation and infraction display. INFRACTION_VISIBLE_TIME is three
    /// times INFRACTION_INTERVAL_TIME.
    /// </summary>
    public const float DEFAULT_ANIMATION_TIME = 1.8f;
    public const float DISPLAY_ICON_TIME = 1f;
    public const float DEFAULT_DISPLAY_TIME = 0.4f;
    public const float INFRACTION_INTERVAL_TIME = 1f;
    public const float INFRACTION_VISIBLE_TIME = 3f;


    #endregion
    #region KEYS
    /// <summary>
    /// Named keys for the default atlas and default prefabs. Because they are const, code in
    /// another assembly only sees a changed value after it is recompiled.
    /// </summary>
    public const string DEFAULT_ATLAS_KEY = "Default";
    public const string DEFAULT_BUTTON_PREFAB_KEY = "DefaultButtonPrefab";
    public const string DEFAULT_SIGNAL_BUTTON_PREFAB_KEY = "DefaultSignalButtonPrefab";
    public const string DEFAULT_CATEGORY_PREFAB_KEY = "DefaultCategoryPrefab";
    public const string DEFAULT_SELECTION_BUTTON_PREFAB_KEY = "DefaultSelectionButtonPrefab";
	public const string DEFAULT_MASTERDETAILCOMPONENT_PREFAB_KEY = "DefaultMasterDetailComponentPrefab";
    public const string DEFAULT_ACCEPT_BUTTON_PREFAB_KEY = "DefaultAcceptButtonPrefab";
    public const string DEFAULT_CANCEL_BUTTON_PREFAB_KEY = "DefaultCancelButtonPrefab";

    public const string DEFAULT_LANG_SELECTION_BUTTON_PREFAB_KEY = "DefaultLanguageSelectionButtonPrefab";

    /// <summary>
    /// Prefab names for the scoring, objective, infraction and event statistics buttons. Each has a
    /// detail variant except scoring.
    /// </summary>
    public const string DEFAULT_SCORING_BUTTON_PREFAB = "XMLObrirexCarScoringButton";

    public const string DEFAULT_OBJETIVE_BUTTON_PREFAB = "XMLObrirexCarObjectiveButton";
    public const string DEFAULT_OBJETIVE_DETAIL_BUTTON_PREFAB = "XMLObrirexCarObjectiveDetailButton";

    public const string DEFAULT_INFRACTION_BUTTON_PREFAB = "XMLObrirexCarInfractionButton";
    public const string DEFAULT_INFRACTION_DETAIL_BUTTON_PREFAB = "XMLObrirexCarInfractionDetailButton";

    public const string DEFAULT_EVENT_STATS_BUTTON_PREFAB = "XMLObrirexCarEventsStatsButton";
    public const string DEFAULT_EVENTS_STATS_DETAIL_BUTTON_PREFAB = "XMLObrirexCarEventDetailButtton";



    /// <summary>
    /// Parameter names for the help title and description, plus the names of the two background
    /// materials: plain and with lines.
    /// </summary>
    public const string PARAM_HELP_TITLE = "helpTitle";
    public const string PARAM_HELP_DESCRIPTION = "helpDescription";
    public const string BACKGROUND_DEFAULT_MATERIAL = "mat_background";
    public const string BACKGROUND_WITH_LINES_MATERIAL = "mat_background_lines";
    #endregion

	#region ATLAS KEYS
    #region ALONE BUTTON
    /// <summary>
    /// Sprite names for a standalone button in its normal, hover, disabled and pressed states. The
    /// FIRST, LAST and MID groups follow the same four-state pattern.
    /// </summary>
    public const string BUTTON_ALONE_NORMAL_SPRITE = "GP_BeveledNormal";
    public const string BUTTON_ALONE_HOVER_SPRITE = "GP_BeveledHover";
    public const string BUTTON_ALONE_DISABLED_SPRITE = "GP_BeveledLock";
    public const string BUTTON_ALONE_PRESSED_SPRITE = "GP_BeveledPressed";
    #endregion

    #region BUTTON FIRST
    public const string BUTTON_FIRST_NORMAL_SPRITE = "GP_TopNormal";
    public const string BUTTON_FIRST_HOVER_SPRITE = "GP_TopHover";
    public const string BUTTON_FIRST_DISABLED_SPRITE = "GP_TopLock";
    public const string BUTTON_FIRST_PRESSED_SPRITE = "GP_TopPressed";
    #endregion

    #region BUTTON LAST
    public const string BUTTON_LAST_NORMAL_SPRITE = "GP_BottonNormal";
    public const string BUTTON_LAST_HOVER_SPRITE = "GP_BottonHover";
    public const string BUTTON_LAST_DISABLED_SPRITE = "GP_BottonLock";
    public const string BUTTON_LAST_PRESSED_SPRITE = "GP_BottonPressed";
    #endregion

    #region BUTTON MID
    public const string BUTTON_MID_NORMAL_SPRITE = "GP_CenterNormal";
    public const string BUTTON_MID_HOVER_SPRITE = "GP_CenterHover";
    public const string BUTTON_MID_DISABLED_SPRITE = "GP_CenterLock";
    public const string BUTTON_MID_PRESSED_SPRITE = "GP_CenterPressed";
	#endregion

	#region ATLAS ALONE BUTTON MEDIUM
    /// <summary>
    /// The medium standalone button has only normal, hover and pressed sprites, with no disabled
    /// entry.
    /// </summary>
    public const string BUTTON_ALONE_MEDIUM_NORMAL_SPRITE = "GP_MediumButtonNormal";
	public const string BUTTON_ALONE_MEDIUM_HOVER_SPRITE = "GP_MediumButtonHover";
	public const string BUTTON_ALONE_MEDIUM_PRESSED_SPRITE = "GP_MediumButtonPressed";
	#endregion
    #endregion

    #region COLORS

    /// <summary>
    /// These colors are static but neither const nor readonly, so a change made at run time is seen
    /// by every later reader.
    /// </summary>
    public static Color SecurityColor = new Color(0.7490196f, 0.015686275f, 0.06666667f); // 191 4 17

    public static Color IndicationColor = new Color(1f, 0.8784314f, 0f); //Color => #FFE000 / 255-224-0
    /// <summary>
    /// EfficiencyColor has no channel comment. Like the others, it uses the three-argument
    /// constructor, so its alpha is 1.
    /// </summary>
    public static Color EfficiencyColor = new Color(1f, 0.7411765f, 0f);
    public static Color NotificationColor = new Color(0.17254902f, 1f, 0f); //Color #2CFF00. 44 255 0
    public static Color InformationColor = new Color(0f, 0.7176471f, 1f); // "#00B7FF, 0 183 255" 
    public static Color FailureColor = new Color(0f, 0.50980395f, 0.7529412f); // "#0082C0, 0 130 192" 


    /// <summary>
    /// Color is a struct, so these aliases copy SecurityColor, IndicationColor and InformationColor
    /// when the class is initialized. Reassigning a source color afterwards does not change the
    /// copy.
    /// </summary>
    public static Color Red_Traffic_Light_On = SecurityColor;
    public static Color Red_Traffic_Light_Off = new Color(0.44313726f, 0.21176471f, 0.21176471f);
    public static Color Yellow_Traffic_Light_On = IndicationColor;
    public static Color Yellow_Traffic_Light_Off = new Color(0.5294118f, 0.16470589f, 0.41960785f);
    /// <summary>
    /// Each light has an On and an Off color. Green On is written with integer literals that
    /// convert to 1 and 0.
    /// </summary>
    public static Color Green_Traffic_Light_On = new Color(0,1,0);
    public static Color Green_Traffic_Light_Off = new Color(0.2901961f, 0, 0.29803923f);
    public static Color BlueColor = InformationColor; 
    public static Color YellowColor = IndicationColor;
    public static Color OrangeColor = new Color(0.96862745f, 0.5764706f, 0.11764706f); 
    public static Color RedColor = new Color(1.0f, 0, 0);
    public static Color GreenColor = new Color(0.22352941f, 0.70980394f, 0.2901961f);

    /// <summary>
    /// The row background sets alpha to 1 explicitly, which is the same value the three-argument
    /// colors get by default.
    /// </summary>
    public static Color BackgroundColorRow = new Color(0.8862745f, 0.8862745f, 0.8862745f, 1);

    #endregion

    #region I.G
    //ATLASES
    [Obsolete]
    public const string ATLAS_HUD_COMPONENTS = "HUD_ComponentsAtlas.asset";
    /// <summary>
    /// These .asset atlas names are marked Obsolete, so each use produces a compiler warning. The
    /// .spriteatlas names below carry no such mark.
    /// </summary>
    [Obsolete]
    public const string ATLAS_HUD_EXERCISEPARAMETERS = "HUD_ExerciseParametersAtlas.asset";
    [Obsolete]
    public const string ATLAS_HUD_INGAME = "HUD_InGameAtlas.asset";
    [Obsolete]
    public const string ATLAS_HUD_VEHICLE_DASHBOARD = "HUD_VehicleDashboardAtlas.asset";
    [Obsolete]
    public const string ATLAS_HUD_PRODUCT = "HUD_ProductAtlas.asset";
    [Obsolete]
    public const string ATLAS_HUD_VEHICLES_SCENES = "HUD_VehiclesAndScenesAtlas.asset";
    [Obsolete]
    public const string ATLAS_HUD_INSTRUCTOR = "HUD_InstructorAtlas.asset";

    /// <summary>
    /// Sprite atlas file names for GP images, GP logo, vehicle dashboard, GP common and IG sprites.
    /// </summary>
    public const string ATLAS_GP_IMAGES = "HUD_GP_Images_Atlas.spriteatlas";
    public const string ATLAS_GP_LOGO = "HUD_GP_Logo_Atlas.spriteatlas";
    public const string ATLAS_VEHICLE_DASHBOARD = "HUD_VehicleDashboardAtlas.spriteatlas";
    public const string ATLAS_GP_COMMON = "HUD_GP_CommonAtlas.spriteatlas";
    public const string ATLAS_IG = "HUD_IG_Atlas.spriteatlas";
    
    /// <summary>
    /// Icon names for six weather kinds and four daytime slots, all using the IG_ prefix.
    /// </summary>
    public const string WEATHER_SUNNY_IG = "IG_SunIcon";
    public const string WEATHER_RAINY_IG = "IG_RainIcon";
    public const string WEATHER_CLOUDY_IG = "IG_CloudsIcon";
    public const string WEATHER_SNOW_IG = "IG_SnowIcon";
    public const string WEATHER_FROST_IG = "IG_FrostIcon";
    public const string WEATHER_HAIL_IG = "IG_HailIcon";
    
    public const string DAYTIME_HOUR1_IG = "IG_Hour_1";
    public const string DAYTIME_HOUR2_IG = "IG_Hour_2";
    public const string DAYTIME_HOUR3_IG = "IG_Hour_3";
    public const string DAYTIME_HOUR4_IG = "IG_Hour_4";

    /// <summary>
    /// Icon names for infractions, for the parking sensor in its off and on states, and for its bar
    /// sprite.
    /// </summary>
    public const string INFRACTION_ICON = "IG_IconInfraction";
    public const string PARKING_SENSOR_OFF_ICON = "IG_IconParkingSensorOff";
    public const string PARKING_SENSOR_ON_ICON = "IG_IconParkingSensorOn";
    public const string PARKING_SENSOR_BAR_ICON = "IG_-";
    
    /// <summary>
    /// A name prefix rather than a complete name, unlike the other strings here.
    /// </summary>
    public const string PREFIX_COUNTER_IMAGES = "TP_";

    #region PARKING SENSOR
    /// <summary>
    /// Names of the header and body parking-sensor animations.
    /// </summary>
    public const string HEADER_PARKING_SENSOR_ANIMATION = "sliding_parkingSensor";
    public const string BODY_PARKING_SENSOR_ANIMATION = "slidingBody_parkingSensor";
    #endregion
    #endregion
}
