/*
 * Makes the Rigidbody on this GameObject kinematic in distance bands where
 * CullingUtils.IsCloserOrEqual rejects the band against maxVisibleDistance, and non-kinematic
 * where it accepts it. No invisible hook is overridden here, so visibility leaves physics as the
 * last band set it.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public class RigidbodyCullingBehaviour : BaseCullingBehaviour
    {
        private Rigidbody _myRigidbody;

        /// <summary>
        /// The Rigidbody must exist on the same GameObject when this runs, since every band call
        /// writes to the reference taken once here.
        /// </summary>
        protected override void Initialize()
        {
            _myRigidbody = GetComponent<Rigidbody>();
        }

        public override void SetVeryNearDistanceBehaviour()
        {
            _myRigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.VeryNear, maxVisibleDistance);
        }

        public override void SetNearDistanceBehaviour()
        {
            _myRigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.Near, maxVisibleDistance);
        }

        public override void SetMidNearDistanceBehaviour()
        {
            _myRigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.MidNear, maxVisibleDistance);
        }

        public override void SetMidDistanceBehaviour()
        {
            _myRigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.Mid, maxVisibleDistance);
        }

        public override void SetMidFarDistanceBehaviour()
        {
            _myRigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.MidFar, maxVisibleDistance);
        }

        public override void SetFarDistanceBehaviour()
        {
            _myRigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.Far, maxVisibleDistance);
        }

        public override void SetVeryFarDistanceBehaviour()
        {
            _myRigidbody.isKinematic = !CullingUtils.IsCloserOrEqual(LodLevel.VeryFar, maxVisibleDistance);
        }
    }
}
