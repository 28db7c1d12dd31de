using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The GUI service: the registry of screens, the current screen and the message shown to the
    /// user. Products say which screens are the initial, null and splash ones.
    /// </summary>
    public abstract class TellaDorGUIService : MonoService, IGUIService, IGlobalService
    {
        protected readonly Dictionary<string, ProxyScreen> screenRegistry = new Dictionary<string, ProxyScreen>();

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public string CurrentScreenName { get; private set; }
        public IHUDMessage LastMessage { get; private set; }
        public PopUpData LastPopup { get; private set; }

        public abstract ProxyScreen GetInitialScreenState();
        public abstract ProxyScreen GetNullScreenState();
        public abstract string GetNullScreenName();
        public abstract string GetSplashScreenName();
        public abstract void HideAllScreens();
        public abstract string GetDefaultPopupPrefabKey();
        public abstract void ConfigureStateMachine();

        public void GlobalInitialization()
        {
            foreach (var screen in GetComponentsInChildren<ProxyScreen>(true)) screenRegistry[screen.name] = screen;
            ConfigureStateMachine();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Shows the registered screen of that name and hides the others.
        /// </summary>
        public void ChangeScreen(string screenName)
        {
            foreach (var entry in screenRegistry) entry.Value.gameObject.SetActive(entry.Key == screenName);
            CurrentScreenName = screenName;
        }

        public void ShowMessage(IHUDMessage message)
        {
            LastMessage = message;
            Debug.Log("[GUI] " + message.message);
        }

        public void ShowPopup(PopUpData data, string popupPrefabKey, POPUP_CLOSE_MODE closeMode)
        {
            LastPopup = data;
            Debug.Log("[GUI] " + popupPrefabKey + ": " + data.message);
        }
    }
}
