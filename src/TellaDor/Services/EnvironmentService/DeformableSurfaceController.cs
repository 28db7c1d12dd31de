/*
 * Keeps track of which DeformableSurface components lie under a cast point and lets only those
 * deform. InitEnabledDeformableSurfaces starts a coroutine that sphere-casts downward against the
 * Water layer every 0.1 seconds. Each pass disables the surfaces found last time, enables the new
 * ones and records each in a running list of modified surfaces. GetCollisionOffset answers height
 * queries with a downward ray and a per-collider component cache, and the FlattenOffsetMap
 * coroutines flatten surfaces after a two-frame delay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class DeformableSurfaceController
    {
        ICoroutineService _coroutineService;

        //LOCAL
        Transform _surfaceCastPosition;
        LayerMask _layerMask;
        /// <summary>
        /// Surfaces found by the latest cast; each keeps DeformEnabled true until the next cast
        /// replaces the set.
        /// </summary>
        List<DeformableSurface> _activedCurrentSurfaces = new List<DeformableSurface>();
        /// <summary>
        /// Every surface enabled at least once, without duplicates; it shrinks only through
        /// RemoveSurfaceInList or Release.
        /// </summary>
        List<DeformableSurface> _modifiedCurrentSurfaces = new List<DeformableSurface>();
        /// <summary>
        /// Caches the DeformableSurface looked up for each hit collider, including a null result,
        /// so GetComponent runs once per collider.
        /// </summary>
        Dictionary<Collider, DeformableSurface> _correspondency;

        internal DeformableSurfaceController(ICoroutineService coroutineService, Transform surfaceCastPosition)
        {
            _coroutineService = coroutineService;
            _surfaceCastPosition = surfaceCastPosition;
            // Bit mask with only the Water layer set; the sphere cast and the ray in
            // GetCollisionOffset both use it.
            _layerMask = 1 << LayerMask.NameToLayer("Water");
            _correspondency = new Dictionary<Collider, DeformableSurface>();
        }

        public List<DeformableSurface> ModifiedCurrentSurfaces
        {
            get
            {
                return _modifiedCurrentSurfaces;
            }
        }

        public List<DeformableSurface> ActivedCurrentSurfaces
        {
            get
            {
                return _activedCurrentSurfaces;
            }
        }

        public void InitEnabledDeformableSurfaces()
        {
            _coroutineService.StartCoroutine(this, DeformableSurfaceHits());
        }

        System.Collections.Generic.IEnumerator<float> DeformableSurfaceHits()
        {
            while (true)
            {
                // A null result (no cast position) leaves the previous surfaces enabled, while an
                // empty list disables them all.
                ActiveDeformableSurface(CastDeformableSurfaces());

                yield return CoroutineUtils.WaitForSeconds(0.1f);
            }
        }

        List<DeformableSurface> CastDeformableSurfaces()
        {
            if (ObjectUtil.IsNull(_surfaceCastPosition))
                return null;

            var _hits = new List<RaycastHit>();
            var _deformableSurfaces = new List<DeformableSurface>();

            // Sweeps a sphere of radius 4 from the cast position 8 units straight down, keeping
            // only Water-layer hits.
            _hits.AddRange(Physics.SphereCastAll(_surfaceCastPosition.position, 4f, -Vector3.up, 8f, _layerMask));

            foreach (var _hit in _hits)
            {
                // Skips a hit collider with no DeformableSurface component.
                var _surface = _hit.collider.gameObject.GetComponent<DeformableSurface>();
                if (_surface)
                    _deformableSurfaces.Add(_surface);
            }

            return _deformableSurfaces;
        }

        void ActiveDeformableSurface(List<DeformableSurface> deformableSurfaces)
        {
            if (ObjectUtil.IsNull(deformableSurfaces))
                return;

            // Disabling the previous set before enabling the new one means a surface found in both
            // casts ends up enabled and one no longer under the cast point ends up disabled.
            foreach (var surface in ActivedCurrentSurfaces)
                surface.DeformEnabled = false;

            ActivedCurrentSurfaces.Clear();
            ActivedCurrentSurfaces.AddRange(deformableSurfaces);

            if (ObjectUtil.IsNull(ActivedCurrentSurfaces) || !ActivedCurrentSurfaces.Any())
                return;

            foreach (var surface in deformableSurfaces)
            {
                surface.DeformEnabled = true;

                // Keeps the modified list free of duplicates across repeated casts.
                if (_modifiedCurrentSurfaces.Contains(surface))
                    continue;

                _modifiedCurrentSurfaces.Add(surface);
            }
        }

        public float GetCollisionOffset(Vector3 point)
        {
            if (!Physics.Raycast(point, -Vector3.up, out var hit, 100f, _layerMask))
                return 0f;

            DeformableSurface surface;
            // The first query on a collider calls GetComponent and stores the result; later
            // queries on that collider read the cache, even when the stored value is null.
            if (!_correspondency.TryGetValue(hit.collider, out surface))
            {
                surface = hit.collider.GetComponent<DeformableSurface>();
                _correspondency.Add(hit.collider, surface);
            }

            // A collider without the component gives 0, the same as a missed ray.
            if (!surface) return 0f;

            return surface.GetCollisionOffset(point);
        }

        /// <summary>
        /// Waits two frames, then enables deformation only around the flatten call and leaves
        /// DeformEnabled false; if the surface is still under the cast point, the next poll, at
        /// most 0.1 seconds later, turns it back on.
        /// </summary>
        public IEnumerator<float> FlattenOffsetMap(float flattenValue, DeformableSurface surface)
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            yield return CoroutineUtils.WaitForTheNextFrame();

            if (surface)
            {
                surface.DeformEnabled = true;
                surface.FlattenOffsetMap(flattenValue);
                surface.DeformEnabled = false;
            }
        }

        public IEnumerator<float> FlattenOffsetMap(float flattenValue, List<DeformableSurface> surfaces)
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            yield return CoroutineUtils.WaitForTheNextFrame();

            // A null or empty list does nothing after the wait; otherwise each element is
            // flattened the same way as in the single-surface overload.
            if (ObjectUtil.IsNotNull(surfaces) && surfaces.Count > 0)
            {
                for (int i = 0; i < surfaces.Count; i++)
                {
                    surfaces[i].DeformEnabled = true;
                    surfaces[i].FlattenOffsetMap(flattenValue);
                    surfaces[i].DeformEnabled = false;
                }
            }
        }

        /// <summary>
        /// Removes the surface only from the modified list; it stays in the active list until the
        /// next cast.
        /// </summary>
        public void RemoveSurfaceInList(DeformableSurface deformableSurface)
        {
            _modifiedCurrentSurfaces.Remove(deformableSurface);
        }

        /// <summary>
        /// Sets the cache and the modified list to null, so GetCollisionOffset and
        /// RemoveSurfaceInList fail once they reach those fields after this call.
        /// </summary>
        public void Release()
        {
            _coroutineService.StopCoroutine(this, DeformableSurfaceHits());
            _correspondency.Clear();
            _correspondency = null;
            _modifiedCurrentSurfaces.Clear();
            _modifiedCurrentSurfaces = null;
        }
    }
}
