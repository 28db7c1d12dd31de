namespace Core.CullingSystem
{
    public class VolumeStatus : CullingStatus
    {
        public bool isInsideVolume;

        /// <summary>
        /// Seen by a camera and not occluded.
        /// </summary>
        public bool IsVisible()
        {
            return isFrustumVisible && !isOccluded;
        }
    }
}
