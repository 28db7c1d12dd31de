using TellaDor.HUD;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The minimap's relocation of the user vehicle, on while the minimap is shown; it holds the
    /// services it relocates through.
    /// </summary>
    public class MinimapUserVehicleRelocation : MonoBehaviour
    {
        private MiniMapService _miniMapService;
        private ITrafficService _trafficService;
        private IVehicleSpawnerService _vehicleSpawnerService;
        private IGUIService _guiService;

        public void Initialize(MiniMapService miniMapService, ITrafficService trafficService, IVehicleSpawnerService vehicleSpawnerService, IGUIService guiService)
        {
            _miniMapService = miniMapService;
            _trafficService = trafficService;
            _vehicleSpawnerService = vehicleSpawnerService;
            _guiService = guiService;
        }
    }
}
