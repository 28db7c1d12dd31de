namespace TellaDor.Services
{
    /// <summary>
    /// Input filter: the the instructor station's input: consumers see this filter, the raw Rewired input only reaches it.
    /// </summary>
    public class PIFilter : InputFilter
    {
    }
}
