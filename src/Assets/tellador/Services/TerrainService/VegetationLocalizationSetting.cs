using TellaDor.Services;
using UnityEngine;

namespace Assets.tellador.Services.TerrainService
{
    /// <summary>
    /// A country's vegetation.
    /// </summary>
    [CreateAssetMenu(fileName = "VegetationLocalizationSetting.asset", menuName = "LocalizationSetting/Vegetation Setting", order = 2000)]
    public class VegetationLocalizationSetting : LocalizationSetting
    {
    }
}
