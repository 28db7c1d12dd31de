namespace TellaDor.Configuration
{
    /// <summary>
    /// A value of a results parameter as the results menu highlights it.
    /// </summary>
    public class ResultsParamValue
    {
    }
}
