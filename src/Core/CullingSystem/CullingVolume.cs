/*
 * Tracks, for each registered camera, whether sample points of the trigger box fall in that
 * camera's view and, if the volume is occludable, whether physics lines to them are blocked. It
 * also tracks whether the trigger reports something inside. Coroutines started by Initialize poll
 * these states. Any change recomputes a combined status and switches each behaviour between
 * visible and invisible and between inside and outside, acting only where the behaviour's current
 * state differs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utilities;
using Core.CullingSystem.Behaviours;

namespace Core.CullingSystem
{
    [RequireComponent(typeof(CullingTrigger))]
    public class CullingVolume:MonoBehaviour, IOccludable
    {
        [SerializeField] private bool occludable = false ;
        /// <summary>
        /// Beyond this distance from a camera, the volume counts as occluded and no linecasts are
        /// made.
        /// </summary>
        [SerializeField] private float occludableDistance;

        [SerializeField] public VolumePrecision frustumPrecision = VolumePrecision.Center;
        [SerializeField] public List<BaseVolumeBehaviour> behaviours = new List<BaseVolumeBehaviour>();

        private OcclusionSettings ocSettings;
        /// <summary>
        /// Combined result across all cameras, plus the trigger's inside flag.
        /// </summary>
        private VolumeStatus currentCullingStatus = new VolumeStatus();
        private Dictionary<Camera, CullingStatus> cameraCullingStatus = new Dictionary<Camera, CullingStatus>();
        private CullingTrigger cullingTrigger;
        private List<Vector3> bounds = new List<Vector3>();

        public bool Occludable { get => occludable; set => occludable = value; }
        public float OccludableDistance { get => occludableDistance; set => occludableDistance = value; }

        public void Initialize(CullingQueue queue, OcclusionSettings ocSettings)
        {
            this.ocSettings = ocSettings;
            cullingTrigger = GetComponent<CullingTrigger>();

            foreach (BaseVolumeBehaviour behaviour in behaviours)
            {
                if (behaviour == null)
                {
                    Debug.LogWarning("[Culling System] Null Behaviour At " + name + " On " + gameObject.scene.name);
                    continue;
                }

                behaviour.Initialize(queue);
                // Each behaviour starts in its invisible state before the first check runs.
                behaviour.SetInvisibleBehaviour();
            }

            // Sample points are computed once from the trigger's position at this moment. Moving
            // the volume afterwards does not update them.
            VolumePrecisionUtils.LoadBounds(bounds, frustumPrecision, cullingTrigger);
            Utilities.Utilities.RemoveAllNulls(behaviours);
            StartCoroutine(CheckFrustum());
            StartCoroutine(CheckTrigger());
            // The occlusion coroutine starts only if occludable is set when Initialize runs.
            if (occludable) StartCoroutine(CheckOcclusion());
        }

        public void AddCamera(Camera camera)
        {
            cameraCullingStatus[camera] = new CullingStatus();
        }

        private IEnumerator CheckOcclusion()
        {
            bool anyHasChanged = false;
            WaitForSeconds waitForOcclusion = new WaitForSeconds(1);
            while (true)
            {
                // While occlusion is off, the setting is checked again once a second instead of
                // every frame, and the cameras' last occluded flags stay as they were.
                if (!ocSettings.doOcclusion)
                {
                    yield return waitForOcclusion;
                    continue;
                }
                // A new wait is created on each pass, so changes to occlusionRate take effect on
                // the next cycle.
                yield return new WaitForSeconds(ocSettings.occlusionRate);

                anyHasChanged = false;
                foreach (Camera camera in cameraCullingStatus.Keys)
                {
                    // Cameras that do not see the volume keep their old occluded flag.
                    // UpdateCullingStatus ignores that flag for such cameras.
                    if (!cameraCullingStatus[camera].isFrustumVisible) continue;
                    bool prevStatus = cameraCullingStatus[camera].isOccluded;
                    cameraCullingStatus[camera].isOccluded = IsOccluded(camera.transform.position);
                    if (prevStatus != cameraCullingStatus[camera].isOccluded) anyHasChanged = true;
                }

                if (anyHasChanged) UpdateStatus();
            }
        }

        private IEnumerator CheckFrustum()
        {
            bool anyHasChanged = false;
            while (true)
            {
                // Yields first, so the first frustum check happens one frame after Initialize.
                yield return null;
                anyHasChanged = false;
                foreach (Camera camera in cameraCullingStatus.Keys)
                {
                    bool prevStatus = cameraCullingStatus[camera].isFrustumVisible;
                    cameraCullingStatus[camera].isFrustumVisible = IsInFrustum(camera);
                    if (prevStatus != cameraCullingStatus[camera].isFrustumVisible) anyHasChanged = true;
                }

                if (anyHasChanged) UpdateStatus();
            }
        }

        private IEnumerator CheckTrigger()
        {
            bool wasInsideTrigger = currentCullingStatus.isInsideVolume;
            while (true)
            {
                wasInsideTrigger = currentCullingStatus.isInsideVolume;
                currentCullingStatus.isInsideVolume = cullingTrigger.IsInsideTrigger;
                if (wasInsideTrigger != currentCullingStatus.isInsideVolume) UpdateStatus();
                // Unlike CheckFrustum, the first check runs at once, before any yield.
                yield return null;
            }
        }

        private bool IsInFrustum(Camera camera)
        {
            foreach (Vector3 bound in bounds)
            {
                // A destroyed or null camera is skipped, so it counts as not seeing the volume.
                if (camera != null)
                    if (Utilities.Utilities.PointIsInFrustum(camera.WorldToViewportPoint(bound),camera)) return true;
            }
            return false;
        }

        private bool IsOccluded(Vector3 cameraPosition)
        {
            // Example: with occludableDistance 50, a camera 60 units away marks the volume
            // occluded without any linecast.
            if (Mathf.Abs(Vector3.Distance(cameraPosition, transform.position)) > occludableDistance) return true;
            foreach (Vector3 bound in bounds)
            {
                // One unblocked line to any sample point is enough to count as visible. Only
                // colliders in occludingMask block the line, and trigger colliders are ignored.
                if (!Physics.Linecast(cameraPosition, bound, (int)ocSettings.occludingMask, QueryTriggerInteraction.Ignore))
                    return false;
            }

            return true;
        }

        private void UpdateStatus()
        {
            UpdateCullingStatus();
            UpdateCullingBehaviours();
        }

        /// <summary>
        /// Flags are ORed over all cameras, so one camera that sees the volume makes it
        /// frustum-visible, and it counts as occluded only when no camera that sees it has a clear view.
        /// </summary>
        private void UpdateCullingStatus()
        {
            currentCullingStatus.isFrustumVisible = false;
            currentCullingStatus.isOccluded = false;
            // lodLevel is reset to Invalid here, and nothing in this class sets it to another
            // value.
            currentCullingStatus.lodLevel = LodLevel.Invalid;
            bool anyClearView = false;
            foreach (CullingStatus status in cameraCullingStatus.Values)
            {
                currentCullingStatus.isFrustumVisible |= status.isFrustumVisible;
                anyClearView |= status.isFrustumVisible && !status.isOccluded;
            }
            // Example: if camera A sees the volume but is blocked and camera B sees it clearly,
            // the volume is not occluded. If B does not see it at all, it is occluded.
            currentCullingStatus.isOccluded = currentCullingStatus.isFrustumVisible && !anyClearView;
        }

        private void UpdateCullingBehaviours()
        {
            if (!currentCullingStatus.IsVisible())
            {
                foreach (BaseVolumeBehaviour behaviour in behaviours)
                {
                    // When the volume is not visible, each behaviour leaves the inside state first
                    // and then goes invisible.
                    if (behaviour.IsInsideVolume) behaviour.OnSetOutsideBehaviour();
                    if (behaviour.IsVisible) behaviour.OnSetInvisibleBehaviour();
                }
            }
            else
            {
                foreach (BaseVolumeBehaviour behaviour in behaviours)
                {
                    if (!behaviour.IsVisible) behaviour.OnSetVisibleBehaviour();
                    // Inside and outside changes are applied only while the volume is visible.
                    if (currentCullingStatus.isInsideVolume)
                    {
                        if (!behaviour.IsInsideVolume) behaviour.OnSetInsideBehaviour();
                    }
                    else
                    {
                        if (behaviour.IsInsideVolume) behaviour.OnSetOutsideBehaviour();
                    }
                }
            }
        }
    }
}
