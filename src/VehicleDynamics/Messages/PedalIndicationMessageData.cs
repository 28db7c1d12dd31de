using TellaDor.HUD;

namespace VehicleDynamics.Messages
{
    /// <summary>
    /// An indication about the pedals, shown by the in-game pedal indication panel.
    /// </summary>
    public class PedalIndicationMessageData : IHUDMessage
    {
        public string message { get; set; }
        public string icon { get; private set; }
        public float hideAt { get; private set; }

        public PedalIndicationMessageData(string message, string icon)
        {
            this.message = message;
            this.icon = icon;
        }
    }
}
