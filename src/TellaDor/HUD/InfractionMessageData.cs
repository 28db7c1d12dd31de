namespace TellaDor.HUD
{
    /// <summary>
    /// The text of an infraction, listed by the in-game message panel.
    /// </summary>
    public class InfractionMessageData : IHUDMessage
    {
        public string message { get; set; }
        public string icon => null;
        public float hideAt => 0f;

        public InfractionMessageData(string message)
        {
            this.message = message;
        }
    }
}
