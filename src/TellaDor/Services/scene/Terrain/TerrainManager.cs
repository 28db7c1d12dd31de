/*
 * On construction, fetches the current localization's terrain setting and picks the modifier for
 * the given scenery name. It then assigns the modifier's albedo and normal texture arrays to the
 * material template of each Terrain component on objects tagged Terrain. A missing setting or
 * modifier logs a warning and stops without touching any terrain.
 */
using TellaDor.Services.SceneryService;
using System;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.scene.Terrain
{
public class TerrainManager
    {
        public TerrainManager(ILocalizationService localizationService, string scenery)
        {
            var localizationSetting = localizationService.GetSetting<TerrainLocalizationSetting>();
            if (localizationSetting == null)
            {
                Debug.LogWarning("No se ha definido setting para esta localizacion");
                return;
            }
            // Enum.Parse throws for a name that is not a TScenery member.
            var sceneryTerrainType = (SceneryParams.TScenery)Enum.Parse(typeof(SceneryParams.TScenery), scenery);
            var modifier = localizationSetting.GetDataModifier(sceneryTerrainType);
            if(modifier == null)
            {
                Debug.LogWarning(string.Format("No se ha definido setting para este escenario {0}", sceneryTerrainType));
                return;
            }
            var terrains = GameObject.FindGameObjectsWithTag("Terrain").ToList();
            // Tagged objects that have no Terrain component are dropped here.
            var terrainList = terrains.Select(r => r.GetComponent<UnityEngine.Terrain>()).Where(g => g != null).ToList();
            foreach (var terrain in terrainList)
            {
                // A Unity object tests false when it is unassigned, so only assigned arrays
                // overwrite the material's texture.
                if(modifier.Texture2DArrayAlbedo)
                    terrain.materialTemplate.SetTexture("_Texture_Array_Albedo", modifier.Texture2DArrayAlbedo);
                if (modifier.Texture2DArrayNormal)
                    terrain.materialTemplate.SetTexture("_Texture_Array_Normal", modifier.Texture2DArrayNormal);
            }
        }
    }
}
