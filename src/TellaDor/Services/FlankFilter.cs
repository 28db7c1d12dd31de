namespace TellaDor.Services
{
    /// <summary>
    /// Input filter: the second link of the editor chain.
    /// </summary>
    public class FlankFilter : InputFilter
    {
    }
}
