using Rewired;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Gives the input classes the Rewired player named by the "InputPlayerName" setting (the
    /// first player when it is not set).
    /// </summary>
    public class InputHelper
    {
        [Inject(Id = "InputPlayerName")] private string playerName;

        public Player Player => ReInput.players.GetPlayer(playerName);
    }
}
