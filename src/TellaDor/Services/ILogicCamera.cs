namespace TellaDor.Services
{
    /// <summary>
    /// A camera rig made from a logic camera setting.
    /// </summary>
    public interface ILogicCamera
    {
    }
}
