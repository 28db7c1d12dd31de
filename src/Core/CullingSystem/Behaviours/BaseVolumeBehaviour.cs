/*
 * Base component for volume-driven behaviours. Each public OnSet* entry first records the state in
 * IsVisible or IsInsideVolume, then calls the matching overridable Set* hook, which is empty here.
 * Initialize(queue) stores the CullingQueue before running the protected Initialize hook, so
 * subclasses can read Queue from their hook.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public class BaseVolumeBehaviour : MonoBehaviour, IVolumeBehaviour
    {
        public bool IsVisible { get; private set; }
        public bool IsInsideVolume { get; private set; }
        protected CullingQueue Queue { get; private set; }

        public CullingVolume cullingVolume;

        public virtual void OnSetVisibleBehaviour()
        {
            IsVisible = true;
            SetVisibleBehaviour();
        }

        public virtual void OnSetInvisibleBehaviour()
        {
            IsVisible = false;
            SetInvisibleBehaviour();
        }

        public virtual void OnSetInsideBehaviour()
        {
            IsInsideVolume = true;
            SetInsideBehaviour();
        }

        public virtual void OnSetOutsideBehaviour()
        {
            IsInsideVolume = false;
            SetOutsideBehaviour();
        }

        public void Initialize(CullingQueue queue)
        {
            Queue = queue;
            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        public virtual void Destroy()
        {
        }

        /// <summary>
        /// Calling a Set* hook directly changes behaviour without updating IsVisible or
        /// IsInsideVolume; only the OnSet* wrappers keep the flags in step.
        /// </summary>
        public virtual void SetVisibleBehaviour()
        {
        }

        public virtual void SetInvisibleBehaviour()
        {
        }

        public virtual void SetInsideBehaviour()
        {
        }

        public virtual void SetOutsideBehaviour()
        {
        }
    }
}
