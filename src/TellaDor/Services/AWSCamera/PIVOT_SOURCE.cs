namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// Whether a pivot belongs to this station or came from the network.
    /// </summary>
    public enum PIVOT_SOURCE
    {
        LOCAL,
        REMOTE,
    }
}
