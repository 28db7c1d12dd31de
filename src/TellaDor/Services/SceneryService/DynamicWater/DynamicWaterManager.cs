/*
 * Moves each dynamic water object found in the loaded scenes into the scene named SimulationScene,
 * and does so only when the basic scenery setting says the scenery has a lake. All of the work
 * happens once, in the constructor.
 */
using IxdaRen.DynamicWaterSystem;
using TellaDor.Configuration;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TellaDor.Services.SceneryService.DynamicWater
{
    public class DynamicWaterManager
    {
        public DynamicWaterManager(IConfigurationSettings configurationSettings)
        {
            if (configurationSettings.GetSetting<BasicScenerySetting>().SceneryHasLake)
            {
                // FindObjectsOfType skips inactive objects, so disabled water objects stay in
                // their scene.
                IxdaRen.DynamicWaterSystem.DynamicWater[] dynamicWaters = GameObject.FindObjectsOfType<IxdaRen.DynamicWaterSystem.DynamicWater>();
                foreach (var water in dynamicWaters)
                    SceneManager.MoveGameObjectToScene(water.gameObject, SceneManager.GetSceneByName("SimulationScene"));
            }
        }
    }
}
