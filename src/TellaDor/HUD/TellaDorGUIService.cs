using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.U2D;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// The GUI service: the registry of screens, the current screen and the message shown to the
    /// user. Products say which screens are the initial, null and splash ones.
    /// </summary>
    public abstract class TellaDorGUIService : MonoService, IGUIService, IGlobalService
    {
        protected readonly Dictionary<string, ProxyScreen> screenRegistry = new Dictionary<string, ProxyScreen>();
        private readonly HashSet<ProxyScreen> initializedScreens = new HashSet<ProxyScreen>();
        private readonly List<Popup> popups = new List<Popup>();

        private class Popup
        {
            public GameObject instance;
            public Func<string, bool> callback;
            public PopUpData data;
        }

        [Inject]
        protected DiContainer container;
        [InjectOptional]
        protected IBundleService bundleService;
        private JALTALORSpriteAtlasManager atlasManager;

        /// <summary>
        /// The animations of the GUI manager's configuration, looked up by name.
        /// </summary>
        public List<AnimDefinition> animationDefinitions = new List<AnimDefinition>();

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public string CurrentScreenName { get; private set; }
        public IHUDMessage LastMessage { get; private set; }
        public PopUpData LastPopup { get; private set; }
        public bool IsVRActive { get; set; }

        public abstract ProxyScreen GetInitialScreenState();
        public abstract ProxyScreen GetNullScreenState();
        public abstract string GetNullScreenName();
        public abstract string GetSplashScreenName();
        public abstract void HideAllScreens();
        public abstract string GetDefaultPopupPrefabKey();
        public abstract void ConfigureStateMachine();

        [Inject]
        private void SetLocalization(ILocalizationService localization)
        {
            Localization.Service = localization;
        }

        public void GlobalInitialization()
        {
            foreach (var screen in GetComponentsInChildren<ProxyScreen>(true)) screenRegistry[screen.name] = screen;
            ConfigureStateMachine();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Screens, popups and widgets are built in the running scene, so that their components
        /// reach the scene's services too.
        /// </summary>
        private DiContainer SceneContainer
        {
            get
            {
                var scene = FindObjectOfType<SceneContext>();
                return scene != null && scene.Container != null ? scene.Container : container;
            }
        }

        public GameObject GetUIRoot()
        {
            return gameObject;
        }

        /// <summary>
        /// Shows the registered screen of that name and hides the others. A screen not yet
        /// registered is the prefab of that name, created under the UI root. The HUD screen on it
        /// is initialised the first time and shown with the data each time.
        /// </summary>
        public void ChangeScreen(string screenName, object screenData = null)
        {
            if (!screenRegistry.ContainsKey(screenName) && Resources.Load(screenName) != null)
            {
                var instance = SceneContainer.InstantiatePrefabResource(screenName, transform);
                instance.name = screenName;
                screenRegistry[screenName] = instance.GetComponent<ProxyScreen>() ?? instance.AddComponent<ProxyScreen>();
                initializedScreens.Add(screenRegistry[screenName]);
            }
            foreach (var entry in screenRegistry)
            {
                if (entry.Key != screenName && entry.Value.gameObject.activeSelf)
                {
                    entry.Value.GetComponent<IHScreen>()?.HideScreen();
                    entry.Value.gameObject.SetActive(false);
                }
            }
            CurrentScreenName = screenName;
            Debug.Log("[GUI] Screen " + screenName);
            if (!screenRegistry.TryGetValue(screenName, out ProxyScreen proxy)) return;
            proxy.gameObject.SetActive(true);
            var screen = proxy.GetComponent<IHScreen>();
            if (screen == null) return;
            if (initializedScreens.Add(proxy)) SceneContainer.InjectGameObject(proxy.gameObject);
            if (!proxy.Initialized)
            {
                screen.InitializeScreen();
                proxy.Initialized = true;
            }
            screen.ShowScreen(screenData);
        }

        /// <summary>
        /// Passes the message to the current screen when it shows messages.
        /// </summary>
        public void ShowMessage(IHUDMessage message)
        {
            LastMessage = message;
            Debug.Log("[GUI] " + message.message);
            if (CurrentScreenName != null && screenRegistry.TryGetValue(CurrentScreenName, out ProxyScreen proxy))
                proxy.GetComponent<ICanShowMessages>()?.ShowMessage(message);
        }

        public void ShowPopup(PopUpData data, string popupPrefabKey, POPUP_CLOSE_MODE closeMode)
        {
            ShowPopup(data, popupPrefabKey, null, closeMode);
        }

        /// <summary>
        /// Opens the popup prefab of that key over the screens (ALL closes the open ones first,
        /// LAST stacks it on them); its buttons' signals go to the callback. A key with no prefab
        /// still counts as an open popup. A popup whose data says so hides the current screen
        /// while it is open, and closes by itself after its closeAt seconds.
        /// </summary>
        public void ShowPopup(PopUpData data, string popupPrefabKey, Func<string, bool> callback, POPUP_CLOSE_MODE closeMode)
        {
            Debug.Log("[GUI] " + popupPrefabKey + ": " + data.message);
            if (closeMode == POPUP_CLOSE_MODE.ALL)
                while (popups.Count > 0) CloseLastPopup();
            LastPopup = data;
            var popup = new Popup { callback = callback, data = data };
            if (Resources.Load(popupPrefabKey) != null)
            {
                popup.instance = SceneContainer.InstantiatePrefabResource(popupPrefabKey, transform);
                popup.instance.GetComponent<COM_Popup>()?.Show(data, callback);
            }
            popups.Add(popup);
            ShowCurrentScreen();
            if (data.autoClose) StartCoroutine(CloseAfter(popup, data.closeAt));
        }

        private System.Collections.IEnumerator CloseAfter(Popup popup, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (popups.Contains(popup)) Close(popup);
        }

        public void EvaluatePopupSignal(string signal)
        {
            if (popups.Count > 0) popups[popups.Count - 1].callback?.Invoke(signal);
        }

        public void CloseLastPopup()
        {
            if (popups.Count > 0) Close(popups[popups.Count - 1]);
            else LastPopup = null;
        }

        private void Close(Popup popup)
        {
            popups.Remove(popup);
            if (popup.instance != null) Destroy(popup.instance);
            LastPopup = popups.Count == 0 ? null : popups[popups.Count - 1].data;
            ShowCurrentScreen();
        }

        /// <summary>
        /// The current screen shows unless an open popup hides it.
        /// </summary>
        private void ShowCurrentScreen()
        {
            if (CurrentScreenName != null && screenRegistry.TryGetValue(CurrentScreenName, out ProxyScreen proxy))
                proxy.gameObject.SetActive(!popups.Exists(p => p.data.hideScreenOnShow));
        }

        /// <summary>
        /// A widget of the HUD: the prefab registered under the key (a C# type name), created
        /// under the parent.
        /// </summary>
        public HWidget CreateHUDElement(string key, GameObject parent)
        {
            var instance = SceneContainer.InstantiatePrefabResource(key, parent.transform);
            return instance.GetComponent<HWidget>();
        }

        public SpriteAtlas GetSpriteAtlas(string atlasName, Action<UnityEngine.Object> onAtlasReady)
        {
            if (atlasManager == null) atlasManager = new JALTALORSpriteAtlasManager(bundleService);
            return atlasManager.GetSpriteAtlas(atlasName, onAtlasReady);
        }

        public IAnimDefinition GetAnimationDefinition(string animationName)
        {
            return animationDefinitions.Find(a => a.name == animationName);
        }
    }
}
