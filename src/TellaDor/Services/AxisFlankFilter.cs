namespace TellaDor.Services
{
    /// <summary>
    /// Input filter: the innermost link of the editor chain, over the raw Rewired input.
    /// </summary>
    public class AxisFlankFilter : InputFilter
    {
    }
}
