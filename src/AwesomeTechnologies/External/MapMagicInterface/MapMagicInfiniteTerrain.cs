/*
 * Hooks a generated Unity terrain into the vegetation system: OnGenerateCompleted reuses or adds a
 * UnityTerrain component, copies the terrain's world position into it and registers it.
 */
using AwesomeTechnologies.VegetationSystem;
using UnityEngine;

namespace AwesomeTechnologies.External.MapMagicInterface
{
    public class MapMagicInfiniteTerrain : MonoBehaviour
    {
        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        private void OnGenerateCompleted(Terrain terrain)
        {
            var awesomeTechTerrain = terrain.gameObject.GetComponent<UnityTerrain>();
            // An existing component is reused, so a terrain that is generated again does not get a
            // second one.
            if (!awesomeTechTerrain)
            {
                awesomeTechTerrain = terrain.gameObject.AddComponent<UnityTerrain>();
            }
            awesomeTechTerrain.TerrainPosition = terrain.transform.position;
            awesomeTechTerrain.AutoAddToVegegetationSystem = true;
            awesomeTechTerrain.AddTerrainToVegetationSystem();
        }
    }
}
