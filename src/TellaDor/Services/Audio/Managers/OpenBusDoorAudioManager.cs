/*
 * Turns the bus door values from the data bus into open and close sounds and a shared door audio
 * state, and rings a stop bell when either stop-audio input is pressed. Each door keeps its own
 * open flag, which is toggled on every change notice except the first; the value carried by the
 * notice is never read. After a door sound plays, a coroutine locks that door for 2.5 s. Changes
 * that arrive during the lock collapse into one pending toggle, which plays when the lock ends.
 * InitManager subscribes only when the data bus was injected and starts in the closed state;
 * FinalizeManager removes the input subscriptions.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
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
        /// Door positions are inferred by toggling on each notice, so they stay in step with the
        /// real doors only while notices alternate between open and closed.
        /// </summary>
        private bool frontDoorOpen = false, backDoorsOpen = false;

        /// <summary>
        /// The Initialized flags mark that the first notice for a door has been used up; the Locked
        /// flags are true while that door's 2.5 s lock coroutine is waiting.
        /// </summary>
        private bool frontDoorInitialized = false, backDoorsInitialized = false, frontDoorLocked = false, backDoorsLocked =false;

        private bool frontDoorWannaPlay = false, backDoorsWannaPlay = false;

        /// <summary>
        /// Handles returned by StartCoroutine for the lock runs started from the data bus
        /// callbacks.
        /// </summary>
        Coroutine frontDoorLock, backDoorsLock;

        protected override void InitManager()
        {
            if (ObjectUtil.IsNotNull(databus))
            {
                databus.SubscribeOnChangeValue(DataBusKey.BusFrontDoor, OpeningMainDoor);
                // The front and back doors have separate flags and locks, so one door's lock never
                // delays the other door's sound.
                databus.SubscribeOnChangeValue(DataBusKey.BusBackDoors, OpeningSecondaryDoor);

                // Both stop-audio actions go to the same handler, so either button rings the bell.
                inputService.SubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio);
                inputService.SubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio_alt);

                // The initial state is closed, which matches frontDoorOpen and backDoorsOpen
                // starting as false.
                globalAudioService.SetState(AudioConstants.State.Door_Bus_Close);
            }
        }

        private void OpeningMainDoor(DataBusObject dataBusObject) //FrontDoor
        {
            // The first notice is consumed without a sound, and the door flag stays false (closed)
            // after it.
            if (!frontDoorInitialized)
            {
                frontDoorInitialized = true;
                return;
            }

            // While a door sound is locked out, a further change is remembered in frontDoorWannaPlay and
            // played once when the 2.5 s lock ends, however many changes arrived meanwhile.
            if (!frontDoorLocked)
            {
                frontDoorOpen = !frontDoorOpen;
                // Both doors use the same open and close events on the main vehicle model. They
                // also set one shared door state, so whichever door changed last decides that
                // state.
                globalAudioService.PlayEvent(frontDoorOpen ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(frontDoorOpen ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                frontDoorLock = StartCoroutine(Co_LockFrontDoor());
            }
            else
            {
                frontDoorWannaPlay = true;
            }
        }
        /// <summary>
        /// Works like OpeningMainDoor for the back doors, using the back-door flags and the
        /// back-door lock.
        /// </summary>
        private void OpeningSecondaryDoor(DataBusObject dataBusObject) //Backdoors
        {
            if (!backDoorsInitialized)
            {
                backDoorsInitialized = true;
                return;
            }


            if (!backDoorsLocked)
            {
                backDoorsOpen = !backDoorsOpen;
                globalAudioService.PlayEvent(backDoorsOpen ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(backDoorsOpen ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                backDoorsLock = StartCoroutine(Co_LockBackDoors());
            }
            else
            {
                backDoorsWannaPlay = true;
            }
        }

        /// <summary>
        /// Holds the front door lock for 2.5 s. If a change arrived meanwhile, it toggles once,
        /// plays the sound and starts a new lock, so front door sounds stay at least 2.5 s apart.
        /// Example: notices at 0 s, 1 s and 2 s play open at 0 s and close at 2.5 s, and the flag
        /// ends closed.
        /// </summary>
        System.Collections.IEnumerator Co_LockFrontDoor()
        {
            frontDoorLocked = true;
            yield return new WaitForSeconds(2.5f);
            frontDoorLocked = false;
            if (frontDoorWannaPlay)
            {
                frontDoorOpen = !frontDoorOpen;
                globalAudioService.PlayEvent(frontDoorOpen ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(frontDoorOpen ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                frontDoorWannaPlay = false;
                StopCoroutine(frontDoorLock);
                StartCoroutine(Co_LockFrontDoor());
            }
            // Clears the pending request whether or not it was acted on in this run.
            frontDoorWannaPlay = false;
        }

        /// <summary>
        /// Back-door version of Co_LockFrontDoor, with the same 2.5 s lock and single pending
        /// toggle.
        /// </summary>
        System.Collections.IEnumerator Co_LockBackDoors() //Second door
        {
            backDoorsLocked = true;
            yield return new WaitForSeconds(2.5f);
            backDoorsLocked = false;
            if (backDoorsWannaPlay)
            {
                backDoorsOpen = !backDoorsOpen;
                globalAudioService.PlayEvent(backDoorsOpen ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door, vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(backDoorsOpen ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                backDoorsWannaPlay = false;
                StopCoroutine(backDoorsLock);
                StartCoroutine(Co_LockBackDoors());
            }
            backDoorsWannaPlay = false;
        }

        private void StopRequest(InputEventData obj)
        {
            // Each press plays a new bell on the vehicle model and replaces the handle kept in
            // stopRequest.
            this.stopRequest = base.PlayEvent(AudioConstants.Event.Bus_Stop_Bell, vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager()
        {
            // Removes both input subscriptions before the base cleanup runs.
            inputService.UnsubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio);
            inputService.UnsubscribeButtonPressed(StopRequest, WgInputAction.Stop_audio_alt);
            base.FinalizeManager();
        }
    }
}
