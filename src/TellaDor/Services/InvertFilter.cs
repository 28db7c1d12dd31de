namespace TellaDor.Services
{
    /// <summary>
    /// Input filter: the first link of the editor chain.
    /// </summary>
    public class InvertFilter : InputFilter
    {
    }
}
