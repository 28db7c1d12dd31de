/*
 * A sight stimulus whose target point is moved back along the target's local z axis. The offset
 * comes from a JALTALORTrafficSimpleCar on the Transform's grandparent, so distance and direction
 * refer to that shifted point rather than the Transform origin. Update recomputes direction,
 * distance, visibility and minDistance, but not the angle fields that SightStimulus fills.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Perception.Stimulus
{
    public class RadarStimulus : SightStimulus
    {
        private float _offsetVehicleToBack;
        private IVehicleService _vehicleService;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
        }

        public RadarStimulus(Transform t, Awareness.IAwareness awareness) : base(t, awareness, Type.Radar)
        {
            CalculateOffset();
        }

        private void CalculateOffset()
        {
            // Without a grandparent the offset stays 0, and the unshifted position is used.
            if (t.parent == null || t.parent.parent == null) return;

            JALTALORTrafficSimpleCar trafficVehicle = t.parent.parent.GetComponent<JALTALORTrafficSimpleCar>();
            if (trafficVehicle)
                _offsetVehicleToBack = trafficVehicle.OffsetVehicleToBack;
        }

        public override void Update()
        {
            CalculateDirectionAndDistance();
            CalculateIsVisibleAndMinDistance();
        }

        /// <summary>
        /// This method has the same name as SightStimulus's method and hides it. Update here calls
        /// this version.
        /// </summary>
        protected void CalculateDirectionAndDistance()
        {
            Vector3 vehiclePosition = t.position;
            Vector3 observerPosition = awareBy.Position;

            if (_offsetVehicleToBack != 0)
            {
                // localPosition is in parent space, so the shift is applied there and converted
                // back to world space through the parent. For example, a local z of 3 with an
                // offset of 2 gives z 1.
                Vector3 vehiclePos = t.localPosition;
                vehiclePos.z -= _offsetVehicleToBack;
                vehiclePosition = t.parent.TransformPoint(vehiclePos);
            }

            direction = vehiclePosition - observerPosition;
            distance = Vector3.Distance(awareBy.Position, vehiclePosition);
            direction /= distance;
        }

        private void CalculateIsVisibleAndMinDistance()
        {
            isVisible = true;

            RaycastHit hit;
            // The ray reaches 10% past the computed distance and tests only the target's own
            // layer. If nothing is hit, the target stays visible and minDistance keeps its
            // previous value.
            float maxRayDistance = distance * 1.1f;
            int destinationLayere = t.gameObject.layer;
            LayerMask layerMask = 1 << destinationLayere;
            if (Physics.Raycast(awareBy.Position, direction, out hit, maxRayDistance, layerMask,
                QueryTriggerInteraction.Ignore))
            {
                //We check that we are not counting the layer that we want to see but the object we hit IS exactly the one we want to see
                //This is to avoid asphalt that have same layer than vehicle to like see trought it
                isVisible = hit.collider.transform == t;

                minDistance = isVisible ? hit.distance : distance;
            }
        }
    }
}
