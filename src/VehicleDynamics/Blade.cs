/*
 * Models one plough blade that turns about its vertical axis. Each UpdateBlade call first advances
 * the turn from TurnInput. From that turn it then derives the cleared area, the removal rate, the
 * accumulated removal, the throwing distance, a local bounding box and a world-space edge point.
 * The steps run in that order because each one reads values set earlier in the same frame. The
 * sign of positionCorrection mirrors the rotation, the bounds and the edge point for a left or
 * right blade, and gizmos draw the results in the editor.
 */
namespace VehicleDynamics {
	using UnityEngine;

	public partial class Blade : MonoBehaviour, IBlade {
		[SerializeField]  private float    positionCorrection;
		[SerializeField]  private float    maxTurnSpeed = 1;
		[SerializeField]  private Vector2  turnLimits;

		private BoxCollider                boxCollider;
		private float                      snowDiff;
		private float                      speed;
		private TrapezoidalQuadrature      integral;
		private Bounds                     localBounds;
		/// <summary>
		/// Limits reordered by Configure: a TurnPercentage of 0 means percentageLimits.y and 1
		/// means percentageLimits.x, so inversion flips the percentage scale but not the clamp
		/// range.
		/// </summary>
		private Vector2                    percentageLimits;

		public float TurnInput          { get; set; }
		public float TurnPercentage     { get; private set; }
		public float TurnSpeed          { get; private set; }
		public float Turn               { get; private set; }
		public float TurnFromMinimum    { get; private set; }
		public float Range              { get; private set; }
		public float AffectedArea       { get; private set; }
		public float AffectedHeight     { get; private set; }
		public float ThrowingDistance   { get; private set; }
		public float RemovingRate       { get; private set; }
		public float SnowRemovedAccumulated { get; private set; }

		public Bounds  LocalBounds      { get { return localBounds;} }
		public Vector3 LimitPosition    { get; private set; }

		public void Configure(float positionCorrection, float initialTurnPercentage, bool percentageInverted) {
			this.positionCorrection      = positionCorrection;
			percentageLimits.x           = percentageInverted ? turnLimits.y : turnLimits.x;
			percentageLimits.y           = percentageInverted ? turnLimits.x : turnLimits.y;
			// Example: limits (-30, 45), not inverted, with percentage 0.4 give Lerp(45, -30, 0.4)
			// = 15 degrees. Turn is not clamped here; the next UpdateTurn clamps it.
			float initialTurn            = Mathf.Lerp(percentageLimits.y, percentageLimits.x, initialTurnPercentage);
			Turn                         = initialTurn;
		}

		private void Awake() {
			localBounds                  = new Bounds();
			offset                       = Vector3.zero;
			// Gizmo box centre: half the width toward positionCorrection's side and half the
			// height up, so the drawn box begins at the pivot.
			offset.x                     = positionCorrection*0.5f*size.x;
			offset.y                    += 0.5f*size.y;
			integral                     = new TrapezoidalQuadrature();
		}

		public void UpdateBlade(float snowDiff, float speed) {
			this.snowDiff                = snowDiff;
			// Negative speed counts as zero, so reversing removes no snow and throws nothing.
			this.speed                   = Mathf.Max(0, speed);

			UpdateTurn();
			CalculatedAffectedArea();
			CalculateSnowRemoved();
			CalculateThrowingDistance();
			CalculateBounds();
			CalculateLimitPosition();
		}

		private void UpdateTurn() {
			TurnSpeed                    = TurnInput * maxTurnSpeed;
			var turnDelta                = TurnSpeed * Time.deltaTime;
			Turn                        += turnDelta;

			ClampTurn();
			transform.localRotation      = Quaternion.Euler(Vector3.up*Turn* positionCorrection);
			TurnPercentage               = Mathf.InverseLerp(percentageLimits.y, percentageLimits.x, Turn);
			// Limits (-30, 45) give a Range of 75, and a TurnPercentage of 0.4 then gives a
			// TurnFromMinimum of 30.
			Range                        = Mathf.Abs(turnLimits.x) + Mathf.Abs(turnLimits.y);
			TurnFromMinimum              = TurnPercentage*Range;
		}

		private void ClampTurn() {
			if (Turn > turnLimits.y) {
				Turn      = turnLimits.y;
				TurnSpeed = 0;
			}
			else if (Turn < turnLimits.x) {
				Turn      = turnLimits.x;
				TurnSpeed = 0;
			}
		}

		private void CalculatedAffectedArea() {
			AffectedHeight               = Mathf.Min(snowDiff, size.y);
			// Snow height is capped at the blade height and the width is projected by cos(Turn):
			// width 3, Turn 60 degrees, snowDiff 0.5 and height 0.8 give 3*0.5*0.5 = 0.75.
			AffectedArea                 = size.x*Mathf.Cos(Turn*Mathf.Deg2Rad)*AffectedHeight;
		}

		private void CalculateSnowRemoved() {
			RemovingRate                 = AffectedArea*speed;
			integral.Update(RemovingRate, Time.deltaTime);
			SnowRemovedAccumulated       = integral.SumArea;
		}

		private void CalculateThrowingDistance() {
			var q                        = speed*Mathf.Sin(Turn*Mathf.Deg2Rad);
			// q is the sideways part of the speed: speed 10 and Turn 30 degrees give q = 5 and a
			// distance of about 2.55.
			ThrowingDistance             = q*q/9.81f;
		}

		private void CalculateBounds() {
			var turnInRadians            = Turn* positionCorrection * Mathf.Deg2Rad;
			float lateralSize            = size.x;
			var p1                       = Vector3.zero;
			var p2                       = Vector3.zero;
			// Far end (positionCorrection*size.x, 0, 0) after the yaw that UpdateTurn applies,
			// since a Unity yaw a carries x to (cos a, 0, -sin a).
			float x                      = lateralSize*Mathf.Cos(turnInRadians)* positionCorrection;
			float z                      = lateralSize*Mathf.Sin(turnInRadians)*-1* positionCorrection;
			// Negative parts go to the minimum corner and positive parts to the maximum, with the
			// pivot as the other corner, so SetMinMax gets ordered points.
			if(x > 0) p2.x = x; else p1.x = x;
			if(z > 0) p2.z = z; else p1.z = z;
			Vector3 maxHeight            = transform.position;
			maxHeight.y                 += size.y;
			// The top is a world point size.y above the pivot, converted back into the blade's
			// local space.
			maxHeight                    = transform.InverseTransformPoint(maxHeight);
			p2.y                         = maxHeight.y;
			localBounds.SetMinMax(p1, p2);
		}

		private void CalculateLimitPosition() {
			var pointOnBladeEdge         = size;
			pointOnBladeEdge.x           = positionCorrection*pointOnBladeEdge.x;
			LimitPosition                = transform.TransformPoint(pointOnBladeEdge);
		}

		private void OnDrawGizmos() {
			Gizmos.matrix                = Matrix4x4.identity;
			Gizmos.color                 = Color.green;
			Gizmos.DrawSphere(LimitPosition, 0.1f);

			Gizmos.matrix                = transform.localToWorldMatrix;
			Gizmos.color                 = new Color(0.7f, 0.37f, 0.57f, 0.5f);
			Gizmos.DrawCube(offset, size);
			Gizmos.color                 = new Color(1, 1, 1, 0.8f);
			Gizmos.DrawCube(new Vector3(offset.x, AffectedHeight/2, offset.z), new Vector3(size.x, AffectedHeight, size.z));
			Gizmos.color                 = Color.blue;
			Gizmos.DrawRay(Vector3.right*offset.x*2, Vector3.forward*ThrowingDistance);

			// localBounds already folds in the blade's own yaw, so it is drawn with only the
			// parent's rotation at the blade's position.
			Quaternion parentRotation               = transform.rotation
			                               *Quaternion.Inverse(transform.localRotation);
			Matrix4x4 drawMatrix         = Matrix4x4.TRS(transform.position, parentRotation, Vector3.one);
			Gizmos.matrix                = drawMatrix;
			Gizmos.color                 = Color.yellow;
			Gizmos.DrawWireCube(localBounds.center, localBounds.size);
			Gizmos.DrawSphere(localBounds.min, 0.05f);
			Gizmos.DrawSphere(localBounds.max, 0.05f);
			Gizmos.matrix                = Matrix4x4.identity;
		}

		private void OnValidate() {
			offset                       = Vector3.zero;
			offset.x                     = positionCorrection*0.5f*size.x;
			offset.y                    += 0.5f*size.y;
		}
	}
}
