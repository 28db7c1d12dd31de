using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// Minimap setting of a scenery: the layers the minimap and GPS cameras render.
    /// </summary>
    public class MinimapSetting : ScenerySetting
    {
        public LayerMask MinimapLayers;
    }
}
