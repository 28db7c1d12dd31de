/*
 * Flags the main vehicle when the share of its wheels reported off the road exceeds a threshold
 * chosen by vehicle class. The offroad component's events are subscribed at injection, so
 * OnOffroadDetected can run before Init. Until Init sets the class-based threshold, the 0.25
 * default applies. The infraction fires once per excursion: _isInfringing is set on the first
 * crossing and cleared when the share drops to or below the threshold or the vehicle is reported
 * back on the road.
 */
using System;
using System.Linq;
using VehicleDynamics;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{

    public class OffroadInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Fractions of the wheel count, one per vehicle class, that the share must strictly
        /// exceed: with 0.5 on four wheels, two wheels off (0.5) is not enough and three (0.75) is.
        /// </summary>
        public float wheelsPercentForLightVehicles = 0.1f;
        public float wheelsPercentForMediumVehicles = 0.25f;
        public float wheelsPercentForHeavyVehicles = 0.5f;
        
        IVehicleService vehicleService;
        IVehicle query;
        IOffroad offroadController;

        bool _isInfringing = false;
        /// <summary>
        /// In effect from injection until Init replaces it.
        /// </summary>
        float _wheelsPercentOffroadForInfraction = 0.25f;

        [Inject]
        void Resolve(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Subscribed at injection rather than in Init, so events can arrive before Init has
            // run; query is therefore set here as well.
            query = this.vehicleService.MainVehicle.Dynamics;
            offroadController = this.vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IOffroad>();
            // A vehicle without an offroad component is never subscribed, so it never produces
            // this infraction.
            if( offroadController != null)
            {
                offroadController.OnOffroad += OnOffroadDetected;
                offroadController.OnOnroad += OnOnroad;
            }
        }

        public override void Init()
        {
            query = vehicleService.MainVehicle.Dynamics;
            CalculateWheelsPercentByVehicleType();
        }

        private void CalculateWheelsPercentByVehicleType()
        {
            switch (vehicleService.StaticInfo.HudConfigurationParameters.UserVehicleType)
            {
                case UserVehicleType.Light:
                    {
                        _wheelsPercentOffroadForInfraction = wheelsPercentForLightVehicles;
                        break;
                    }
                case UserVehicleType.Medium:
                    {
                        _wheelsPercentOffroadForInfraction = wheelsPercentForMediumVehicles;
                        break;
                    }
                case UserVehicleType.Heavy:
                    {
                        _wheelsPercentOffroadForInfraction = wheelsPercentForHeavyVehicles;
                        break;
                    }
                // Unlisted vehicle types get 0.1 directly rather than the light-vehicle field, so
                // editing that field does not affect this case.
                default:
                    {
                        _wheelsPercentOffroadForInfraction = 0.1f;
                        break;
                    }
            }

        }

        private void OnOffroadDetected(int numWheelsOffroad)
        {

            // Example: 1 of 4 wheels gives 0.25, which does not exceed a medium threshold of 0.25;
            // 2 of 4 gives 0.5 and fires.
            float percentWheelsOffroad = (float)numWheelsOffroad / query.Wheels.WheelStates().Count();

            if (percentWheelsOffroad > _wheelsPercentOffroadForInfraction)
            {
                // Already latched, so further offroad reports in the same excursion do not fire
                // again.
                if (_isInfringing == true)
                    return;
                _isInfringing = true;
                FireInfractionEvent();
            }
            else
            {
                _isInfringing = false;
            }

        }

        private void OnOnroad()
        {
            _isInfringing = false;
        }


        public override bool IsInfringing()
        {
            return _isInfringing;
        }


        public override void Dispose()
        {
            // Unhooks both events only when the component was found at injection.
            if (offroadController!=null)
            {
               offroadController.OnOffroad -= OnOffroadDetected;
               offroadController.OnOnroad  -= OnOnroad;
            }
        }
    }
}
