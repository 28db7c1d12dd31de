/*
 * Flags whether a sight stimulus lies inside a mirrored angular band and within maxDistance, and
 * on which side of the observer it is. Each Update clears both side flags, scans the collection
 * passed to Init and sets a side from the sign of positionAngle. Init must run before the first
 * enabled Update.
 */
using System;
using System.Collections.Generic;
using Perception.Stimulus;
using UnityEngine;

namespace Perception.Sensor
{
	[Serializable]
	public class BlindSpotSensor : SensorBase
	{
		[Range(.1f, 10f)]
		public float maxDistance;
		public Vector2 blindSpotAngle;

        [HideInInspector]
        public bool detectedOnTheLeft;

        [HideInInspector]
        public bool detectedOnTheRight;

        [HideInInspector]
        public bool detectedEntity;

        private IEnumerable<SightStimulus> EntitiesDetected { get; set; }

		public void Init(IEnumerable<SightStimulus> entitiesDetected)
		{
			EntitiesDetected = entitiesDetected;
		}

		public override void Update()
		{
			if (!enabled) return;

            detectedOnTheLeft = false;
			detectedOnTheRight = false;
			
			// Only this frame's hits count, because both side flags were cleared above and nothing
			// carries over from earlier frames.
			foreach (SightStimulus entity in EntitiesDetected)
			{
				if (IsInBlindSpot(entity))
				{
					// A stimulus with positionAngle of exactly 0 counts as on the right.
					if (entity.positionAngle >= 0)
					{
						detectedOnTheRight = true;

					}
					else
					{
						detectedOnTheLeft = true;
					}
				}
			}

			detectedEntity = detectedOnTheLeft || detectedOnTheRight;
		}

		private bool IsInBlindSpot(SightStimulus entity)
		{
			if (entity.minDistance > maxDistance) return false;
			
			// The absolute angle mirrors the band to both sides. For example, -30 and 30 are both
			// tested against the same x..y range.
			float angle = Mathf.Abs(entity.positionAngle);
			return MathUtils.IsInRange(angle, blindSpotAngle.x, blindSpotAngle.y);
		}

		public override void FinalizeInScene()
		{
		}
	}
}
