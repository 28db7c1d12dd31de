/*
 * A dashboard screen that skips the base descriptor pass. Outside VR it instantiates the
 * serialized fork panel prefab under itself and builds that panel's components through
 * ShowScreenChildInstance. Its monitor index comes from the vehicle's static HUD data rather than
 * from the configuration.
 */
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HSCR_ForkMiniCameraDashboard : AbstractHScreen
    {
        [Zenject.Inject]
        private IVehicleService _vehicleService;
        [SerializeField]
        private bool _isVrScreen;

        [SerializeField]
        private GameObject _forkPanelPrefab;

        public override bool IsVRScreen => _isVrScreen;
        #region AbstractHScreen
        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }
        #endregion

        public override int GetMonitorIndexForThisScreen()
        {
            return _vehicleService.StaticInfo.HudData.ForkMiniCameraMonitorIndex;
        }

        public override void ShowScreen(object screenData)
        {
            if (this._GUIService.IsVRActive)
            {
                // When VR is active, only this script component is destroyed; its GameObject and
                // any children remain.
                Destroy(this);
            }
            else
            {
                var instance = container.InstantiatePrefab(_forkPanelPrefab);
                instance.transform.parent = transform;
                ShowScreenChildInstance(instance);
            }
        }
    }
}
