using TellaDor.HUD;

namespace TellaDor.Services
{
    public interface IGUIService : IService
    {
        void ShowMessage(IHUDMessage message);
    }
}
