/*
 * Tracks one Transform seen by an observer. Each Update computes the normalized direction and
 * distance to the target, the angle between the two forward vectors, and the target's signed
 * bearing around the observer's up axis. It then casts a ray limited to the target's layer to set
 * visibility and minDistance. The name and MultiTag are cached at construction. The stimulus is
 * forgotten when its Transform is missing or beyond MAX_DISTANCE.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Perception.Awareness;

namespace Perception.Stimulus
{
	public class SightStimulus : StimulusBase
	{
		public float distance;
		public Vector3 direction;
		public float minDistance;
		public float angle;
		/// <summary>
		/// Signed bearing of the target around awareBy.Up. BlindSpotSensor treats values of 0 or
		/// more as the right side.
		/// </summary>
		public float positionAngle;
		public bool isVisible;
		protected Transform t;
		private string cachedName;
    
		public string Name
		{
			get { return cachedName; }
		}

		public MultiTag multiTag;

		private const float MAX_DISTANCE = 500f;

		public override object Source
		{
			get { return t; }
		}

		public Vector3 Position
		{
			get { return t.position; }
		}

		public SightStimulus(Transform t, Awareness.IAwareness awareness) : base(Type.Sight, awareness)
		{
			this.t = t;
			cachedName = t.name;
			// The search covers the object itself and its ancestors and may find nothing;
			// BrakingAreaSensor checks for null.
			multiTag = t.gameObject.GetComponentInParent<MultiTag>();
		}

		public SightStimulus(Transform t, IAwareness awareness, Type type) : base(type, awareness)
		{
			this.t = t;
			cachedName = t.name;
			multiTag = t.gameObject.GetComponentInParent<MultiTag>();
		}

		public override bool IsSameSource(object other)
		{
			// Unity strips assertions from builds without UNITY_ASSERTIONS, so this check exists
			// only in editor and development builds.
			Assert.IsTrue(other is Transform);

			return base.IsSameSource(other);
		}
    
		public override void Update()
		{
			CalculateDirectionAndDistance();
			CalculateAngle();
			CalculateIsVisibleAndMinDistance();
		}
    
		public override float YAngleDiff()
		{
			// The observer's forward is projected onto the plane perpendicular to the target's up.
			// The result is an unsigned angle from 0 to 180.
			Vector3 projectOnYFwd = Vector3.ProjectOnPlane(awareBy.Forward, t.up);
			return Vector3.Angle(t.forward, projectOnYFwd);
		}

		protected void CalculateDirectionAndDistance()
		{
			Vector3 vehiclePosition = t.position;
			Vector3 observerPosition = awareBy.Position;
            
			direction = vehiclePosition - observerPosition;
			distance = Vector3.Distance(awareBy.Position, t.position);
			direction /= distance;
		}
		
		private void CalculateAngle()
		{
			angle = Vector3.Angle(awareBy.Forward, t.forward);
			positionAngle = MathUtils.SignedAngleBetween(awareBy.Forward, direction, awareBy.Up);
		}
        
		private void CalculateIsVisibleAndMinDistance()
		{
			isVisible = true;

			RaycastHit hit;
			// The ray reaches 10% past the target origin. isVisible turns false only when the
			// first hit on that layer is another collider. If nothing is hit, minDistance keeps
			// its previous value.
			float maxRayDistance = distance * 1.1f;
			int destinationLayer = t.gameObject.layer;
			LayerMask layerMask = 1 << destinationLayer;
			if (Physics.Raycast(awareBy.Position, direction, out hit, maxRayDistance, layerMask, QueryTriggerInteraction.Ignore))
			{
                //We check that we are not counting the layer that we want to see but the object we hit IS exactly the one we want to see
				//This is to avoid asphalt that have same layer than vehicle to like see trought it
				isVisible = hit.collider.transform == t;

				minDistance = isVisible ? hit.distance : distance;
			}
		}

		public override bool ShouldBeForgotten()
		{
			if (ObjectUtil.IsNull(t))
				return true;

			// This uses the distance from the last Update.
			return distance > MAX_DISTANCE;
		}
	}
}
