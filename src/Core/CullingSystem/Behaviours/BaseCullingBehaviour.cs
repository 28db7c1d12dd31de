namespace Core.CullingSystem.Behaviours
{
    /// <summary>
    /// Base for sphere-driven components: the sphere calls one band method each time its
    /// distance band changes while visible.
    /// </summary>
    public abstract class BaseCullingBehaviour : BaseVolumeBehaviour
    {
        /// <summary>
        /// Farthest band in which the behaviour keeps its object on.
        /// </summary>
        public LodLevel maxVisibleDistance = LodLevel.VeryFar;

        public virtual void SetVeryNearDistanceBehaviour()
        {
        }

        public virtual void SetNearDistanceBehaviour()
        {
        }

        public virtual void SetMidNearDistanceBehaviour()
        {
        }

        public virtual void SetMidDistanceBehaviour()
        {
        }

        public virtual void SetMidFarDistanceBehaviour()
        {
        }

        public virtual void SetFarDistanceBehaviour()
        {
        }

        public virtual void SetVeryFarDistanceBehaviour()
        {
        }
    }
}
