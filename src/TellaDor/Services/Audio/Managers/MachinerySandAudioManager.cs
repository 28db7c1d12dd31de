/*
 * Plays digging and dumping sounds from changes in the vehicle's cargo containers. OnVehicleReady
 * subscribes to each container's ratio change event. The first change of a burst posts
 * Drop_Earth_On if the cargo fell, or Sholve_In_On otherwise, and later changes only refresh
 * _lastVariationTime. UpdateManager ends the burst once no change has arrived for
 * _inactivityOffset seconds, posting the off events. FinalizeManager unsubscribes from the same
 * containers.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Audio.Managers
{
    public class MachinerySandAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private ExcavatorControl _controller;
        private IIgnitionController _ignitionController;

        private VehicleCargoContainer[] _vehicleCargoContainers;

        private float _lastVariationTime;
        private float _lastPushingTime;
        /// <summary>
        /// This is the quiet time, in seconds, that ends a burst. With 0.2, a last change at 10.0 s
        /// ends the sound on the first frame at or after 10.2 s.
        /// </summary>
        private float _inactivityOffset = 0.2f;

        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying;

        private bool _earthShovelPlaying;

        private GameObject _model3D;
        private bool _sandPushing = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            foreach (VehicleCargoContainer container in _vehicleCargoContainers)
            {
                container.OnRatioVariation -= OnRatioVariation;
            }
        }

        protected override void UpdateManager()
        {
            // Both off events are posted, whichever on event started the burst.
            if (Time.timeSinceLevelLoad - _lastVariationTime >= _inactivityOffset && _earthShovelPlaying)
            {
                PlayEvent(AudioConstants.Event.Drop_Earth_Off, _model3D);
                PlayEvent(AudioConstants.Event.Sholve_InOut_Off, _model3D);

                _earthShovelPlaying = false;
            }
        }

        private void OnVehicleReady()
        {
            _vehicleCargoContainers = _vehicleService.MainVehicle.GetComponentsInVehicle<VehicleCargoContainer>();

            foreach (VehicleCargoContainer container in _vehicleCargoContainers)
            {
                container.OnRatioVariation += OnRatioVariation;
            }

            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        private void OnRatioVariation(float previouscargo, float newcargo)
        {
            if (!_earthShovelPlaying)
            {
                // Equal values choose Sholve_In_On, because only a strict decrease counts as
                // dropping earth.
                PlayEvent(previouscargo > newcargo ? AudioConstants.Event.Drop_Earth_On : AudioConstants.Event.Sholve_In_On,
                          _vehicleService.MainVehicle.Model3D);
                _earthShovelPlaying = true;
            }

            // This is updated on every change, including the first, so the inactivity timer
            // restarts with each variation.
            _lastVariationTime = Time.timeSinceLevelLoad;
        }
    }
}
