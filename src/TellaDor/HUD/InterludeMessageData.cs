namespace TellaDor.HUD
{
    /// <summary>
    /// The text of the interlude shown between screens.
    /// </summary>
    public class InterludeMessageData : IHUDMessage
    {
        public string message { get; set; }
        public string icon => null;
        public float hideAt => 0f;

        public InterludeMessageData(string message)
        {
            this.message = message;
        }
    }
}
