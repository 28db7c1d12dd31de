namespace TellaDor.Services.EnvironmentService.Shadow
{
    /// <summary>
    /// Shadow distance changes in and out of tunnels.
    /// </summary>
    public interface IShadowManager
    {
        void ToggleTunnelDistance();
        void OutOfTunnel();
    }
}
