/*
 * Mirrors the exercise's traffic intensity onto one of four toggles (none, few, medium, many) and
 * keeps it in step with the simulation. InitializeComponent sets the starting toggle from the
 * exercise parameter. While the panel is shown, it follows intensity changes from the traffic
 * service and falls back to "none" on a traffic network error. Both subscriptions are added in
 * ShowComponent and removed in OnDisable, and both steps are gated by Available. Availability
 * comes from the scenario's HasTraffic flag.
 */
using System;
using System.Globalization;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Traffic intensity category component for instructor HUD screen
    /// </summary>
    public class HCOM_PI_TrafficIntensity : InstructorHComponent
    {
        /// <summary>
        /// Traffic intensity category descriptor
        /// </summary>
        private HDES_PI_TrafficIntensity trafficIntensityDescriptor;

        /// <summary>
        /// Context service reference
        /// </summary>
        [Inject]
        private IContextService _contextService;

        /// <summary>
        /// Traffic service reference
        /// </summary>
        [Inject]
        private ITrafficService trafficService;

        /// <summary>
        /// Network service reference
        /// </summary>
        [Inject]
        private INetworkMessageService networkMessageService;

        /// <summary>
        /// Configuration properties
        /// </summary>
        [Inject]
        private IConfiguration _configutation;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // An unavailable category never subscribes, which matches the same guard in OnDisable.
            if (Available == false) return;


            trafficService.OnTrafficIntensityChanged += OnTrafficIntensityChanged;

            networkMessageService.onNetError += RestoreCurrentState;
        }

        /// <summary>
        /// Matching is on the exact string, so a stored "0.5" or "0.3" falls to the default and
        /// selects none. A missing parameter leaves all toggles as they are. This step runs whether
        /// or not the category is available.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            trafficIntensityDescriptor = (HDES_PI_TrafficIntensity)descriptor;

            // Check exercise parameters
            var trafficLevel = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue(ExerciseParameters.TRAFFIC_INTENSITY,
                out trafficLevel))
            {
                switch (trafficLevel)
                {
                    case "0.00":
                        ((Toggle)trafficIntensityDescriptor.noneTrafficButton).isOn = true;
                        break;
                    case "0.33":
                        ((Toggle)trafficIntensityDescriptor.fewTrafficButton).isOn = true;
                        break;
                    case "0.66":
                        ((Toggle)trafficIntensityDescriptor.mediumTrafficButton).isOn = true;
                        break;
                    case "1.00":
                        ((Toggle)trafficIntensityDescriptor.manyTrafficButton).isOn = true;
                        break;
                    default:
                        ((Toggle)trafficIntensityDescriptor.noneTrafficButton).isOn = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Only a traffic error triggers a reset, and it goes through OnTrafficIntensityChanged so
        /// the none toggle is set the same way as for a real zero update.
        /// </summary>
        private void RestoreCurrentState(NetError error)
        {
            if (error.Equals(NetError.TRAFFIC))
            {
                if (float.TryParse("0.00", NumberStyles.Float, CultureInfo.InvariantCulture,
                    out var trafficIntensity))
                {
                    OnTrafficIntensityChanged(trafficIntensity);
                }
            }
        }

        /// <summary>
        /// Uses exact float equality against the four invariant-culture levels. A value such as 0.5
        /// matches none of them and leaves the current toggle unchanged.
        /// </summary>
        private void OnTrafficIntensityChanged(float trafficIntensity)
        {
            if (trafficIntensity.Equals(float.Parse("0.00", NumberStyles.Float, CultureInfo.InvariantCulture)))
            {
                ((Toggle)trafficIntensityDescriptor.noneTrafficButton).isOn = true;
            }
            else if (trafficIntensity.Equals(float.Parse("0.33", NumberStyles.Float, CultureInfo.InvariantCulture)))
            {
                ((Toggle)trafficIntensityDescriptor.fewTrafficButton).isOn = true;
            }
            else if (trafficIntensity.Equals(float.Parse("0.66", NumberStyles.Float,
                CultureInfo.InvariantCulture)))
            {
                ((Toggle)trafficIntensityDescriptor.mediumTrafficButton).isOn = true;
            }
            else if (trafficIntensity.Equals(float.Parse("1.00", NumberStyles.Float,
                CultureInfo.InvariantCulture)))
            {
                ((Toggle)trafficIntensityDescriptor.manyTrafficButton).isOn = true;
            }
        }

        /// <summary>
        /// If the exercise has no scenario parameter, Available keeps its previous value. A
        /// scenario missing from the database makes the category unavailable.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            var scene = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue(ExerciseParameters.SCENARIO, out scene))
            {
                var scenarioParam = _configutation.OriginalSimParametersDB
                    .GetParamByID(ExerciseParameters.SCENARIO).Values.FirstOrDefault(x => x.Value.Equals(scene));

                Available = ObjectUtil.IsNotNull(scenarioParam) && scenarioParam.HasTraffic.Equals("1");
            }
        }

        /// <summary>
        /// Unsubscribing here mirrors ShowComponent, so the handlers stop while the panel is
        /// disabled.
        /// </summary>
        private void OnDisable()
        {
            if (Available == false) return;

            trafficService.OnTrafficIntensityChanged -= OnTrafficIntensityChanged;
            networkMessageService.onNetError -= RestoreCurrentState;
        }
    }
}
