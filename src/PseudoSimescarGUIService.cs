using TellaDor.Services;
using TellaDor.HUD;
using UnityEngine;

/// <summary>
/// The name is a legacy name from Simescar. This class was once used as a both an fake GUI service, 
/// so it could serve for debug as well.
/// From AV to LiFT, its been adjusted to work as the real GUI service due a bug on HGZenject. 
/// It breaks when an empty prefab is set as the service implementation.
/// </summary>
public class PseudoSimescarGUIService : TellaDorGUIService
{
    //This Prefabs key are used for injecting HProxyScreen into the HGUI system 
    public const string PREFAB_SCREEN_SPLASH = "SplashScreen";
    public const string PREFAB_SCREEN_NONE = "NONE";
    public const string PREFAB_SCREEN_BLANK = "BlankScreen";
    public const string PREFAB_SCREEN_CANCEL = "CANCEL";
    public const string PREFAB_SCREEN_INGAME_DEBUG = "DEBUG";
    public const string PREFAB_SCREEN_NULL = "EmptyScreen";

    // Prefabs key
    public const string POPUP_DEFAULT = "DefaultBlockPopupPrefab";
    public const string POPUP_DEFAULT_SMALL = "DefaultBlockSmallPopupPrefab";
    public const string POPUP_SIM_LOAD = "LoadingAppPopupPrefab";
    public const string POPUP_LOGIN_BIO = "LoginByBioPopupPrefab";
    public const string POPUP_WEBCAM = "WebCamPromptPopupPrefab";
    public const string POPUP_INTERLUDE = "InterludePopupPrefab";
    public const string POPUP_MONITOR_SETTINGS = "MonitorSettingsPrefab";
    public const string GENERIC_POPUP = "GenericPopupTemplatePrefab";
    public const string CONFIRMATION_PRACTICE_POPUP_ID = "PracticeConfirmation";
    public GameObject eventSystem;

    public override ProxyScreen GetInitialScreenState()
    {
        // Throws if the registry holds no screen under "SplashScreen"; the key must be registered.
        return screenRegistry[PREFAB_SCREEN_SPLASH];
    }
        
    public override ProxyScreen GetNullScreenState()
    {
        // Same lookup rule as the splash screen: "EmptyScreen" must be registered.
        return screenRegistry[PREFAB_SCREEN_NULL];
    }
        
    public override  string GetNullScreenName()
    {
        return PREFAB_SCREEN_NULL;
    }

    public override string GetSplashScreenName()
    {
        return PREFAB_SCREEN_SPLASH;
    }

    public override void HideAllScreens()
    {
        // Hiding all screens means switching to the empty screen, so that screen must exist in the
        // registry.
        ChangeScreen(PREFAB_SCREEN_NULL);
    }

    public override string GetDefaultPopupPrefabKey()
    {
        return POPUP_DEFAULT;
    }

    public override void ConfigureStateMachine()
    {
        // nothing to do here             
    }

    /// <summary>
    /// Turns the BabelInputModule off on the event system; throws if eventSystem has no such
    /// component.
    /// </summary>
    public void EnableStandaloneInput()
    {
        var inputModule = eventSystem.GetComponent<BabelInputModule>();
        inputModule.enabled = false;
    }
}
