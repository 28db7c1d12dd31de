/*
 * A loading screen that reports progress through a scrollbar and a text label. At injection it
 * subscribes to the bundle service so that the label shows the name of each bundle being loaded.
 * On ShowScreen it subscribes to the load progress of the orchestrator passed in
 * GlobalOrchestratorScreenData. OnDisable removes both handlers.
 */
using TellaDor.Services;
using TellaDor.UI;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_LoadingSimulatorScreen : AbstractHScreen
    {
        public Scrollbar  progressBar;
        public Text labelInformation;
        private GlobalOrchestratorFromList _orchestrator;
        private IBundleService _bundleService;


        /// <summary>
        /// Zenject calls this [Inject] method during injection, so the bundle handler is attached
        /// before the screen is shown.
        /// </summary>
        [Inject]
        private void PostInject(ILocalizationService localization, IBundleService bundleService)
        {
            this._bundleService = bundleService;
            this._bundleService.OnLoadingBundle += _bundleService_OnLoadingBundle;
        }

        private void _bundleService_OnLoadingBundle(string bundleName)
        {
            this.labelInformation.text = "Bundle : " + bundleName;
        }

        /// <summary>
        /// Progress is written to the scrollbar's size, so 0.5 fills half the track. Nothing is
        /// updated while the progress bar is unassigned.
        /// </summary>
        private void HandleOnLoadProgress(string message, float progress)
        {
            if (ObjectUtil.IsNotNull(progressBar))
            {
                progressBar.size = progress;
                labelInformation.text = message;
            }
        }

        private void OnDisable()
        {
            if (ObjectUtil.IsNotNull(_orchestrator))
                _orchestrator.OnLoadProgress -= HandleOnLoadProgress;

            if (ObjectUtil.IsNotNull(_bundleService))
                _bundleService.OnLoadingBundle -= _bundleService_OnLoadingBundle;


        }

        public override void ShowScreen(object screenData)
        {
            base.ShowScreen(screenData);

            // Screen data of any other type, or null, leaves the screen without orchestrator
            // progress updates.
            GlobalOrchestratorScreenData globalOrchestratorScreenData = screenData as GlobalOrchestratorScreenData;
            if (ObjectUtil.IsNotNull(globalOrchestratorScreenData))
            {
                _orchestrator = globalOrchestratorScreenData.GlobalOrchestrator;
                _orchestrator.OnLoadProgress += HandleOnLoadProgress;
            }
        }

        public bool ShowMonitorBackground = false;
        #region AbstractHScreen
        public override bool MustShowMonitorBackground()
        {
            return ShowMonitorBackground;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }
        #endregion


    }
}
