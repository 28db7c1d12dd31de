namespace TellaDor.Services
{
    /// <summary>
    /// Input filter: the third link of the editor chain.
    /// </summary>
    public class DialFilter : InputFilter
    {
    }
}
