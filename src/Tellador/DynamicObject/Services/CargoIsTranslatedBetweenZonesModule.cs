using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Each frame finds the loading area (a scene object tagged LoadingArea, by its collider's
    /// bounds) each load (tagged Load_AGX or Pallet_AGX) is in; a load that reaches an area other
    /// than the last one it was in has been translated between zones.
    /// </summary>
    public class CargoIsTranslatedBetweenZonesModule : MonoBehaviour, ICargoIsTranslatedBetweenZonesModule
    {
        [Inject] private ISceneObjectsService sceneObjectsService;

        private readonly Dictionary<GameObject, GameObject> lastZone = new Dictionary<GameObject, GameObject>();

        public event Action<GameObject, GameObject, GameObject> OnCargoTranslated;

        private void Update()
        {
            var zones = sceneObjectsService.GetObjects(Tags.LoadingArea).ToList();
            foreach (var cargo in sceneObjectsService.GetObjects(Tags.Load_AGX).Concat(sceneObjectsService.GetObjects(Tags.Pallet_AGX)).Distinct().ToList())
            {
                var zone = zones.FirstOrDefault(candidate => Contains(candidate, cargo.transform.position));
                if (zone == null) continue;
                if (lastZone.TryGetValue(cargo, out var previous) && previous != zone) OnCargoTranslated?.Invoke(cargo, previous, zone);
                lastZone[cargo] = zone;
            }
        }

        private static bool Contains(GameObject zone, Vector3 position)
        {
            var area = zone.GetComponent<Collider>();
            return area != null && area.bounds.Contains(position);
        }
    }
}
