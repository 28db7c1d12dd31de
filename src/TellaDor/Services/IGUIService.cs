using TellaDor.HUD;

namespace TellaDor.Services
{
    public interface IGUIService : IService
    {
        void ShowMessage(IHUDMessage message);
        void ShowPopup(PopUpData data, string popupPrefabKey, POPUP_CLOSE_MODE closeMode);
    }
}
