/*
 * Forwards draw-distance, density and camera changes to the Vegetation Studio manager of the
 * loaded scene. As a scene service it reports ready as soon as InitializeInScene is called,
 * whatever the exercise configuration, and clears the flag in FinalizeInScene. It never raises a
 * failure. Both update methods apply the same values to every vegetation system in the manager's
 * list.
 */
using AwesomeTechnologies.VegetationStudio;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The scene's vegetation: applies draw distances and densities to every vegetation system of
    /// the scene's vegetation manager, and adds or removes the cameras the vegetation is drawn for.
    /// </summary>
    public class VegetationService : IVegetationService, ISceneService
    {
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        /// <summary>
        /// Subscriptions are discarded because initialization here has no failing path, so the
        /// event can never be raised.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed
        {
            add { }
            remove { }
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            IsServiceReady = false;
        }

        public void UpdateVegetationDistances(float vegetationDistance, float treeDistance, float billboardDistance)
        {
            // Returns silently when the scene has no Vegetation Studio manager, so values set
            // before the manager exists are lost rather than kept for later.
            if (VegetationStudioManager.Instance == null) return;
            foreach (var system in VegetationStudioManager.Instance.VegetationSystemList)
            {
                system.VegetationSettings.PlantDistance = vegetationDistance;
                system.VegetationSettings.AdditionalTreeMeshDistance = treeDistance;
                system.VegetationSettings.AdditionalBillboardDistance = billboardDistance;
            }
        }

        public void UpdateVegetationDensity(float treeDensity, float plantDensity, float grassDensity)
        {
            // Densities follow the same rule as distances: nothing happens without a manager, and
            // otherwise every system gets the same three values.
            if (VegetationStudioManager.Instance == null) return;
            foreach (var system in VegetationStudioManager.Instance.VegetationSystemList)
            {
                system.VegetationSettings.TreeDensity = treeDensity;
                system.VegetationSettings.PlantDensity = plantDensity;
                system.VegetationSettings.GrassDensity = grassDensity;
            }
        }

        public void AddCamera(Camera camera) => VegetationStudioManager.AddCamera(camera);

        public void RemoveCamera(Camera camera) => VegetationStudioManager.RemoveCamera(camera);
    }
}
