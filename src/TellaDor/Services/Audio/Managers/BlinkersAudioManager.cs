/*
 * Plays the start and stop events of the indicator ticking for the warning lights and the two
 * blinkers, handling all three as one sound. InitManager subscribes three data-bus handlers to
 * value changes. Each handler updates its own flag and then checks the other two. It plays the On
 * event only when its light is the only active one, and the Off event only when all three are off.
 * FinalizeManager removes the same three subscriptions.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class BlinkersAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;
        [Inject]
        private IInputService inputService;
        [Inject]
        private IDataBusService dataBus;

        private bool servicebrake;
        private bool activewarning = false;
        private bool activeleftblink = false;
        private bool activerightblink = false;
        /// <summary>
        /// All three lights share these two event ids: the On event starts the ticking and the Off
        /// event ends it.
        /// </summary>
        private AudioID blinkerEvent = AudioConstants.Event.Indicadores_On;
        private AudioID blinkerEventOff = AudioConstants.Event.Indicadores_Off;

        protected override void InitManager()
        {
            if (ObjectUtil.IsNotNull(dataBus))
            {
                dataBus.SubscribeOnChangeValue(DataBusKey.WarningLights, HandleWarning);
                dataBus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);
                dataBus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
            }
        }

        private void HandleWarning(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                // If the data object's Id is not WarningLights, the flag keeps its earlier value
                // instead of being read from the object.
                activewarning = data.Id.Equals(DataBusKey.WarningLights) ? (bool) data.Value : activewarning;
                // Example: while the left blinker is already on, switching the warning lights on
                // or off plays nothing, because the ticking that is running belongs to the left
                // blinker.
                if (activewarning && !activeleftblink && !activerightblink)
                    PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
                else if (!activeleftblink && !activerightblink)
                    PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
            }
        }

        private void HandleLeftBlinkerLights(DataBusObject data)
        {
            if (!ObjectUtil.IsNotNull(data))
                return;

            // This follows the same pattern as HandleWarning with the roles of the flags swapped.
            // When you change one of the three handlers, change the other two in the same way.
            activeleftblink = data.Id.Equals(DataBusKey.LeftBlinkerLights) ? (bool) data.Value : activeleftblink;          
            if (activeleftblink && !activewarning && !activerightblink)
                PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
            else if(!activewarning && !activerightblink)
                PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
        }

        private void HandleRightBlinkerLights(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                activerightblink = data.Id.Equals(DataBusKey.RightBlinkerLights) ? (bool)data.Value : activerightblink;
                if (activerightblink && !activewarning && !activeleftblink)
                    PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
                else if(!activewarning && !activeleftblink)
                    PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
            }
        }

        protected override void FinalizeManager()
        {
            dataBus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, HandleWarning);
            dataBus.UnsubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);
            dataBus.UnsubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
        }
    }
}
