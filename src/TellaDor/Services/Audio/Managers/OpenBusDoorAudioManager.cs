using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// Plays bus door open/close sounds and the stop bell, driven by the data bus door keys and the
    /// stop input actions.
    /// </summary>
    public class OpenBusDoorAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        [Inject]
        private IDataBusService databus;

        [Inject]
        private IInputService inputService;
        

        PlayingAudioId stopRequest = null;

        /// <summary>
        /// Open flags are toggled on each door event, not read from the bus value, so they only
        /// stay in step if every change reaches this class.
        /// </summary>
        private bool open = false, open2 = false;

        private bool initialized1 = false, initialized2 = false, locked = false, locked2 =false;

        private bool wannaPlay = false, wannaPlay2 = false;

        Coroutine co1, co2;

        protected override void InitManager()
        {
            if (ObjectUtil.IsNotNull(databus))
            {
                // The first change notification for each door is swallowed by the initialized
                // flags below, treated as the initial value rather than a real door movement.
                databus.SubscribeOnChangeValue(DataBusKey.BusFrontDoor, OpeningMainDoor);
                databus.SubscribeOnChangeValue(DataBusKey.BusBackDoors, OpeningSecondaryDoor);

                inputService.SubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio);
                inputService.SubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio_alt);

                // Starts in the closed state to match the open flags, which begin false.
                globalAudioService.SetState(AudioConstants.State.Door_Bus_Close);
            }
        }

        private void OpeningMainDoor(DataBusObject dataBusObject) //FrontDoor
        {
            if (!initialized1)
            {
                initialized1 = true;
                return;
            }

            // While a door sound is locked out, a further change is remembered in wannaPlay and
            // played once when the 2.5 s lock ends, however many changes arrived meanwhile.
            if (!locked)
            {
                open = !open;
                globalAudioService.PlayEvent(open ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                co1 = StartCoroutine(Co_Lock());
            }
            else
            {
                wannaPlay = true;
            }
        }
        private void OpeningSecondaryDoor(DataBusObject dataBusObject) //Backdoors
        {
            if (!initialized2)
            {
                initialized2 = true;
                return;
            }


            if (!locked2)
            {
                open2 = !open2;
                globalAudioService.PlayEvent(open2 ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open2 ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                co2 = StartCoroutine(Co_Lock2());
            }
            else
            {
                wannaPlay2 = true;
            }
        }

        /// <summary>
        /// Holds the lock for 2.5 s; if a change arrived during it, plays the toggled sound and
        /// starts a new lock, so a burst of changes yields at most one sound per 2.5 s.
        /// </summary>
        System.Collections.IEnumerator Co_Lock()
        {
            locked = true;
            yield return new WaitForSeconds(2.5f);
            locked = false;
            if (wannaPlay)
            {
                open = !open;
                globalAudioService.PlayEvent(open ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                wannaPlay = false;
                StopCoroutine(co1);
                StartCoroutine(Co_Lock());
            }
            wannaPlay = false;
        }

        System.Collections.IEnumerator Co_Lock2() //Second door
        {
            locked2 = true;
            yield return new WaitForSeconds(2.5f);
            locked2 = false;
            if (wannaPlay2)
            {
                open2 = !open2;
                globalAudioService.PlayEvent(open2 ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open2 ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                wannaPlay2 = false;
                StopCoroutine(co2);
                StartCoroutine(Co_Lock2());
            }
            wannaPlay2 = false;
        }

        private void StopRequest(InputEventData obj)
        {
            // Every press of either stop action plays the bell again; only the last handle is
            // kept.
            this.stopRequest = base.PlayEvent(AudioConstants.Event.Bus_Stop_Bell, vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager()
        {
            inputService.UnsubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio);
            inputService.UnsubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio_alt);
            base.FinalizeManager();
        }
    }
}
