namespace TellaDor.Services
{
    /// <summary>
    /// Global service of the head tracker: re-centres the tracked head.
    /// </summary>
    public interface IHeadTrackingService : IGlobalService
    {
        void ResetCentering();
    }
}
