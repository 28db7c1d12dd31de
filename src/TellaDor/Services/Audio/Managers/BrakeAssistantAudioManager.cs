/*
 * Drives two AudioSources assigned in the inspector from the main vehicle's brake assistant.
 * ORANGE plays the orange source, RED plays the red source, and DEFAULT, GREEN and YELLOW silence
 * both. InitManager waits for the vehicle service if it is not ready yet.
 * SubscribeToBrakeAssistantDevice then attaches this object to the vehicle model, connects the
 * device's mode event and applies the current mode at once. If the vehicle has no such device,
 * this object is destroyed. FinalizeManager disables the sources and disconnects the event.
 */
using System;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class BrakeAssistantAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;

        /// <summary>
        /// Both sources must be assigned. InitManager enables them, and the mode handler calls Play
        /// and Stop on them without checking for null.
        /// </summary>
        public AudioSource audioSourceOrange;
        public AudioSource audioSourceRed;

        private IBrakeAssistantDevice _brakeAssistantDevice;

        protected override void InitManager()
        {
            if (vehicleService.IsServiceReady)
                SubscribeToBrakeAssistantDevice();
            else
                vehicleService.OnServiceReady += OnVehicleServiceReady;

            audioSourceOrange.enabled = true;
            audioSourceRed.enabled = true;
        }

        private void OnVehicleServiceReady(IService service)
        {
            // The handler removes itself first, so the subscription happens only once even if the
            // service reports ready again.
            vehicleService.OnServiceReady -= OnVehicleServiceReady;
            SubscribeToBrakeAssistantDevice();
        }

        private void SubscribeToBrakeAssistantDevice()
        {
            // The object is parented with zero local offset and rotation, so both sources move
            // with the vehicle model.
            transform.SetParent(vehicleService.MainVehicle.Model3D.transform);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            _brakeAssistantDevice = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IBrakeAssistantDevice>();

            if (_brakeAssistantDevice == null)
            {
                Destroy(gameObject);
                return;
            }

            _brakeAssistantDevice.OnBrakeAssitantMode += OnBrakeAssitantMode;
            // The mode that is already active is applied here, because the event reports only
            // later changes.
            OnBrakeAssitantMode(_brakeAssistantDevice.CurrentMode);
        }

        protected override void FinalizeManager()
        {
            if (audioSourceOrange) audioSourceOrange.enabled = false;
            if (audioSourceRed) audioSourceRed.enabled = false;

            if(ObjectUtil.IsNotNull(_brakeAssistantDevice)) _brakeAssistantDevice.OnBrakeAssitantMode -= OnBrakeAssitantMode;
        }

        private void OnBrakeAssitantMode(BrakeAssistantDevice.Mode mode)
        {
            switch (mode)
            {
                case BrakeAssistantDevice.Mode.DEFAULT:
                    StopAudioSources();
                    break;
                case BrakeAssistantDevice.Mode.GREEN:
                    StopAudioSources();
                    break;
                case BrakeAssistantDevice.Mode.YELLOW:
                    StopAudioSources();
                    break;
                case BrakeAssistantDevice.Mode.ORANGE:
                    PlayAudioSource(audioSourceOrange);
                    break;
                case BrakeAssistantDevice.Mode.RED:
                    PlayAudioSource(audioSourceRed);
                    break;
                default:
                    // A mode value other than the five listed above throws.
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        private void PlayAudioSource(AudioSource audioSource)
        {
            // Both sources are stopped first, so at most one plays at a time. For example, going
            // from ORANGE to RED silences orange before red starts.
            StopAudioSources();
            audioSource.Play();
        }

        private void StopAudioSources()
        {
            audioSourceOrange.Stop();
            audioSourceRed.Stop();
        }
    }
}
