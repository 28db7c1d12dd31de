/*
 * Keeps a record per camera of whether the sphere is in view and at which distance band. It folds
 * those records into one combined status and pushes that status to its culling behaviours.
 * Initialize must run first: it stores the occlusion settings, forgets earlier camera reports and
 * puts every behaviour in its invisible state. After that, each camera report goes through
 * OnStateChanged. OnStateChanged recomputes the combined status and calls the behaviours only when
 * visibility or band changed. PackedSphere hands out the sphere in the x, y, z, radius form.
 */
using System.Collections.Generic;
using Core.CullingSystem.Behaviours;
using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// A bounding sphere of the culling groups. Each camera reports whether it sees the sphere
    /// and in which distance band; the nearest band among the cameras that see it drives the
    /// behaviours.
    /// </summary>
    public class CullingSphere : MonoBehaviour
    {
        /// <summary>
        /// Used as-is: PackedSphere does not multiply it by the transform's scale.
        /// </summary>
        public float radius = 1f;
        [SerializeField] public List<BaseCullingBehaviour> behaviours = new List<BaseCullingBehaviour>();

        /// <summary>
        /// Holds one entry for each camera that has reported since the last Initialize; entries are
        /// not removed until then.
        /// </summary>
        private readonly Dictionary<Camera, CullingStatus> cameraCullingStatus = new Dictionary<Camera, CullingStatus>();
        private OcclusionSettings ocSettings;

        /// <summary>
        /// UpdateCullingStatus changes this object in place, so a reference taken from this
        /// property keeps seeing later changes until Initialize swaps in a new object.
        /// </summary>
        public CullingStatus CurrentCullingStatus { get; private set; } = new CullingStatus();

        /// <summary>
        /// Every behaviour starts in its invisible state.
        /// </summary>
        public void Initialize(CullingQueue queue, OcclusionSettings ocSettings)
        {
            this.ocSettings = ocSettings;
            cameraCullingStatus.Clear();
            CurrentCullingStatus = new CullingStatus();
            foreach (BaseCullingBehaviour behaviour in behaviours)
            {
                // Unity's overloaded == also treats destroyed behaviours as null; each one is
                // warned about with object and scene name and skipped, before the RemoveAllNulls
                // call runs.
                if (behaviour == null)
                {
                    Debug.LogWarning("[Culling System] Null Behaviour At " + name + " On " + gameObject.scene.name);
                    continue;
                }

                behaviour.Initialize(queue);
                behaviour.SetInvisibleBehaviour();
            }

            Utilities.Utilities.RemoveAllNulls(behaviours);
        }

        /// <summary>
        /// Position and radius as a BoundingSphere takes them.
        /// </summary>
        public Vector4 PackedSphere()
        {
            // Uses the world position, e.g. a sphere at (10, 0, 5) with radius 2 packs to (10, 0,
            // 5, 2).
            Vector3 position = transform.position;
            return new Vector4(position.x, position.y, position.z, radius);
        }

        public void OnStateChanged(Camera camera, bool visible, LodLevel lodLevel)
        {
            // A camera reporting for the first time gets its own status object, which its later
            // reports update in place.
            if (!cameraCullingStatus.TryGetValue(camera, out CullingStatus status))
                cameraCullingStatus[camera] = status = new CullingStatus();
            status.isFrustumVisible = visible;
            status.lodLevel = lodLevel;

            bool wasVisible = CurrentCullingStatus.isFrustumVisible;
            LodLevel previousLevel = CurrentCullingStatus.lodLevel;
            UpdateCullingStatus();
            // When the combined status is unchanged nothing is called, so behaviours aren't sent
            // the same band again each time another camera reports.
            if (wasVisible == CurrentCullingStatus.isFrustumVisible && previousLevel == CurrentCullingStatus.lodLevel) return;
            UpdateCullingBehaviours();
        }

        private void UpdateCullingStatus()
        {
            // Starts from not visible and Invalid, which is exactly what remains when no camera
            // sees the sphere.
            CurrentCullingStatus.isFrustumVisible = false;
            CurrentCullingStatus.lodLevel = LodLevel.Invalid;
            foreach (CullingStatus status in cameraCullingStatus.Values)
            {
                if (!status.isFrustumVisible) continue;
                // The first visible camera sets the band outright; later ones replace it only with
                // a lower LodLevel. Example: A visible at some level, B visible at a lower one, C
                // not visible at a lower one still: C is skipped and B's level wins.
                if (!CurrentCullingStatus.isFrustumVisible || status.lodLevel < CurrentCullingStatus.lodLevel)
                    CurrentCullingStatus.lodLevel = status.lodLevel;
                CurrentCullingStatus.isFrustumVisible = true;
            }
        }

        private void UpdateCullingBehaviours()
        {
            foreach (BaseCullingBehaviour behaviour in behaviours)
            {
                if (!CurrentCullingStatus.isFrustumVisible)
                {
                    // Every behaviour gets the invisible call, with no check of its current state.
                    behaviour.OnSetInvisibleBehaviour();
                    continue;
                }

                // OnSetVisibleBehaviour runs only for a behaviour not already visible; the band
                // setter below then runs on every change of the combined status.
                if (!behaviour.IsVisible) behaviour.OnSetVisibleBehaviour();
                // A level with no case here, such as Invalid, makes no distance call.
                switch (CurrentCullingStatus.lodLevel)
                {
                    case LodLevel.VeryNear: behaviour.SetVeryNearDistanceBehaviour(); break;
                    case LodLevel.Near: behaviour.SetNearDistanceBehaviour(); break;
                    case LodLevel.MidNear: behaviour.SetMidNearDistanceBehaviour(); break;
                    case LodLevel.Mid: behaviour.SetMidDistanceBehaviour(); break;
                    case LodLevel.MidFar: behaviour.SetMidFarDistanceBehaviour(); break;
                    case LodLevel.Far: behaviour.SetFarDistanceBehaviour(); break;
                    case LodLevel.VeryFar: behaviour.SetVeryFarDistanceBehaviour(); break;
                }
            }
        }
    }
}
