/*
 * Contract for the GUI service: screens opened by name with optional data, HUD messages and
 * elements, and popups closed by mode and optionally answered through a callback. It also
 * evaluates popup signals, delivers sprite atlases asynchronously and gives animation definitions
 * by name.
 */
using System;
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.U2D;

namespace TellaDor.Services
{
    public interface IGUIService : IService
    {
        bool IsVRActive { get; }
        void ChangeScreen(string screenName, object screenData = null);
        void ShowMessage(IHUDMessage message);
        void ShowPopup(PopUpData data, string popupPrefabKey, POPUP_CLOSE_MODE closeMode);
        void ShowPopup(PopUpData data, string popupPrefabKey, Func<string, bool> callback, POPUP_CLOSE_MODE closeMode);
        void EvaluatePopupSignal(string signal);
        void CloseLastPopup();
        GameObject GetUIRoot();
        HWidget CreateHUDElement(string key, GameObject parent);
        SpriteAtlas GetSpriteAtlas(string atlasName, Action<UnityEngine.Object> onAtlasReady);
        IAnimDefinition GetAnimationDefinition(string animationName);
    }
}
