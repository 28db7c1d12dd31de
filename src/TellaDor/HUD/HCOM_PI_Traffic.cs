using System.Linq;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace TellaDor.HUD
{
    /// <summary>
    /// Traffic category component for instructor HUD screen
    /// </summary>
    public class HCOM_PI_Traffic : InstructorHComponent
    {
        /// <summary>
        /// Config Properties
        /// </summary>
        [Inject]
        private IConfiguration _configuration;

        /// <summary>
        /// ContextService reference
        /// </summary>
        [Inject]
        private IContextService _contextService;

        /// <summary>
        /// Traffic category descriptor
        /// </summary>
        private HDES_PI_Traffic trafficDescriptor;

        /// <summary>
        /// Checks if the train rail is available in the sceario
        /// </summary>
        private bool _trainRailAvailable;

        /// <summary>
        /// Checks if the army events are available
        /// </summary>
        private bool _armyEventslAvailable;


        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        /// <summary>
        /// Availability starts from the crossing-entities product setting; the scenario check in
        /// initialization can override it afterwards.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            _configuration.TryGetValue("Product_EnableEntitiesCrossing", out Available);
        }

        /// <summary>
        /// The descriptor is stored before the availability check, so ShowComponent can still reach
        /// it when the category is unavailable.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            trafficDescriptor = (HDES_PI_Traffic)descriptor;

            if (Available == false) return;

            CheckAvailabilityByScenery();
            CheckArmyEvents();
            CheckItemsAvailability();
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // Hides the whole parent row, not just the button, so no empty slot is left in the
            // layout.
            if (_trainRailAvailable == false) trafficDescriptor.TrainSelectable.transform.parent.gameObject.SetActive(false);

            // All four military events share one setting, so they are hidden together.
            if (_armyEventslAvailable == false)
            {
                trafficDescriptor.AmbushSelectable.transform.parent.gameObject.SetActive(false);

                trafficDescriptor.BarricadeSelectable.transform.parent.gameObject.SetActive(false);
                trafficDescriptor.SuspiciousVehicleIEDSelectable.transform.parent.gameObject.SetActive(false);
                trafficDescriptor.DeadAnimalIEDSelectable.transform.parent.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Check the train rail availability depending on the selected scenario
        /// </summary>
        private void CheckAvailabilityByScenery()
        {
            var scene = string.Empty;
            // When the exercise has no scenario, the product setting alone decides availability
            // and the train row stays hidden.
            if (_contextService.OriginalExerciseParameteres.TryGetValue(ExerciseParameters.SCENARIO, out scene))
            {
                // A scenario value missing from the parameter database is treated like no scenario
                // instead of throwing; the traffic intensity panel also tolerates it.
                var scenarioParam = _configuration.OriginalSimParametersDB
                    .GetParamByID(ExerciseParameters.SCENARIO).Values.FirstOrDefault(x => x.Value.Equals(scene));
                if (scenarioParam == null) return;

                _trainRailAvailable = scenarioParam.HasTrainRail.Equals("1");
                // This replaces the product setting, so a scenario without crossing entities
                // disables the category even when the product enables it.
                Available = scenarioParam.HasCrossingEntities.Equals("1");
            }
        }

        /// <summary>
        /// Check if the army tag is present in the app.config skin
        /// </summary>
        private void CheckArmyEvents()
        {
            _configuration.TryGetValue(ConfigurationConstants.Product_Has_ArmyEvents,
                out _armyEventslAvailable);
        }

        /// <summary>
        /// Check the availability of the event given by the remote
        /// </summary>
        private void CheckItemsAvailability()
        {
            // An obstacle row is hidden unless its id is in the remote's traffic obstacle list, so
            // an empty list hides every obstacle.
            foreach (HDES_PI_Traffic.ObstacleSelectable obstacle in trafficDescriptor.ObstacleSelectables)
                if (!vehicleService.RemoteStaticInfo.TrafficObstacles().Contains(obstacle.id)) obstacle.component.transform.parent.gameObject.SetActive(false);
        }
    }
}
