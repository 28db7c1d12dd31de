namespace TellaDor.Services
{
    /// <summary>
    /// How a bundle scene load ended.
    /// </summary>
    public enum BundleLoadStatus
    {
        FINISHED,
        FAILED
    }
}
