using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Each frame measures how far each load (tagged Load_AGX or Pallet_AGX) is from where it was
    /// first seen; once that reaches minDistance the load has been translated, reported once.
    /// </summary>
    public class CargoIsTranslatedCheckingDistance : MonoBehaviour, ICargoIsTranslatedCheckingDistance
    {
        [SerializeField] private float minDistance = 1f;

        [Inject] private ISceneObjectsService sceneObjectsService;

        private readonly Dictionary<GameObject, Vector3> startPositions = new Dictionary<GameObject, Vector3>();
        private readonly HashSet<GameObject> translated = new HashSet<GameObject>();

        public event Action<GameObject> OnCargoTranslated;

        private void Update()
        {
            foreach (var cargo in sceneObjectsService.GetObjects(Tags.Load_AGX).Concat(sceneObjectsService.GetObjects(Tags.Pallet_AGX)).Distinct().ToList())
            {
                if (!startPositions.TryGetValue(cargo, out var start))
                {
                    startPositions[cargo] = cargo.transform.position;
                    continue;
                }
                if (translated.Contains(cargo) || Vector3.Distance(start, cargo.transform.position) < minDistance) continue;
                translated.Add(cargo);
                OnCargoTranslated?.Invoke(cargo);
            }
        }
    }
}
