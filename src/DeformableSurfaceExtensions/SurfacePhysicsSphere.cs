/*
 * Slows a rigidbody according to how deep a point just below its centre presses into a
 * DeformableSurface, checked every frame.
 */
using UnityEngine;

namespace DeformableSurfaceExtensions
{
    [RequireComponent(typeof(Rigidbody))]
    public class SurfacePhysicsSphere : MonoBehaviour
    {
        public DeformableSurface SourceSurface;
        [Range(0, 1)]
        public float DampenFactor = .5f;

        Rigidbody _rigidbody;

        void Start()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        void Update()
        {
            if (SourceSurface == null)
                return;
            float collisionOffset = SourceSurface.GetCollisionOffset(GetTargetPoint());
            // The depth is normalised by MaxOffsetValue and scaled by DampenFactor. For example,
            // half the maximum offset with a factor of 0.5 removes 25% of the velocity this frame.
            float offsetFactor = (collisionOffset / SourceSurface.Data.MaxOffsetValue) * DampenFactor;
            _rigidbody.velocity = Vector3.Lerp(_rigidbody.velocity, Vector3.zero, Mathf.Clamp01(offsetFactor));
        }

        public Vector3 GetTargetPoint()
        {
            // The point sits 0.45 of the local y scale below the body position.
            return _rigidbody.position - new Vector3(0, transform.localScale.y * .45f, 0);
        }
    }
}
