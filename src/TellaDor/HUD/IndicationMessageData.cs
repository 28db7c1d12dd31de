namespace TellaDor.HUD
{
    /// <summary>
    /// An indication for the driver: a text key, an icon ("icon:name", "anim:name" or a sprite
    /// name) of an atlas, and the seconds after which it hides.
    /// </summary>
    public class IndicationMessageData : IHUDMessage
    {
        public string message { get; set; }
        public string icon { get; private set; }
        public string atlas { get; private set; }
        public float hideAt { get; private set; }

        public IndicationMessageData(string message, string icon)
        {
            this.message = message;
            this.icon = icon;
        }

        public IndicationMessageData(string message, string icon, string atlas, float hideAt)
        {
            this.message = message;
            this.icon = icon;
            this.atlas = atlas;
            this.hideAt = hideAt;
        }
    }
}
