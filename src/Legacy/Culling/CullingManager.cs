using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Legacy.Culling
{
    /// <summary>
    /// The scene's deformable surfaces as the legacy culling streams them: each surface under it
    /// comes into the scene (spawns) when the user's vehicle is within the spawn distance of it and
    /// leaves (is destroyed) beyond the destroy distance; the loaded ones, and the events of their
    /// spawn and destruction.
    /// </summary>
    public class CullingManager : MonoBehaviour
    {
        public event Action<DeformableSurface> OnDeformableSurfaceSpawn;
        public event Action<DeformableSurface> OnDeformableSurfaceDestroy;

        public float spawnDistance = 60f;
        public float destroyDistance = 120f;

        [InjectOptional] private VehicleDynamics.IVehicleService vehicleService;

        private readonly List<DeformableSurface> _deformableSurfaces = new List<DeformableSurface>();
        private DeformableSurface[] _culledSurfaces = new DeformableSurface[0];

        public List<DeformableSurface> CurrentDeformableSurfaces()
        {
            return _deformableSurfaces;
        }

        private void Awake()
        {
            _culledSurfaces = GetComponentsInChildren<DeformableSurface>(true);
            foreach (var surface in _culledSurfaces) surface.gameObject.SetActive(false);
        }

        private void Update()
        {
            var vehicle = vehicleService?.MainVehicle;
            if (vehicle == null) return;
            Vector3 position = vehicle.Dynamics.VehicleTransform.Position;
            foreach (var surface in _culledSurfaces.Where(s => s != null))
            {
                float distance = Vector3.Distance(position, surface.transform.position);
                bool loaded = _deformableSurfaces.Contains(surface);
                if (!loaded && distance <= spawnDistance)
                {
                    surface.gameObject.SetActive(true);
                    _deformableSurfaces.Add(surface);
                    Debug.Log("[Legacy Culling] " + surface.name + " spawned");
                    OnDeformableSurfaceSpawn?.Invoke(surface);
                }
                else if (loaded && distance > destroyDistance)
                {
                    OnDeformableSurfaceDestroy?.Invoke(surface);
                    _deformableSurfaces.Remove(surface);
                    surface.gameObject.SetActive(false);
                    Debug.Log("[Legacy Culling] " + surface.name + " destroyed");
                }
            }
        }
    }
}
