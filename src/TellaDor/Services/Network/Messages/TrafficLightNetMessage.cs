namespace TellaDor.Services.Network.Messages
{
    public class TrafficLightNetMessage : BaseNetMessage
    {
    }
}
