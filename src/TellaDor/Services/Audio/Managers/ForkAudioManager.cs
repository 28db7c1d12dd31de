/*
 * Plays one fork movement sound at a time while the forklift moves, picking it from a table keyed
 * by the current movement direction. The fork component is read directly in InitManager, so the
 * main vehicle must already exist when this manager initializes.
 */
using System.Collections.Generic;
using VehicleDynamics;
using TellaDor.Configuration;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ForkAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IContextService context;

        private IFork forklift;
        
        /// <summary>
        /// Null means no movement sound is playing, and UpdateManager uses that as its condition
        /// for starting one.
        /// </summary>
        private PlayingAudioId forkAudio = null;
        private Dictionary<Movement, AudioID> movementToAudio = new Dictionary<Movement, AudioID>();

        protected override void InitManager()
        {
            forklift = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
            InitDictionary();
        }

        private void InitDictionary()
        {
            movementToAudio.Add(Movement.DOWN, AudioConstants.Event.Fork_Movement_DOWN);
            movementToAudio.Add(Movement.UP, AudioConstants.Event.Fork_Movement_UP);
            movementToAudio.Add(Movement.L, AudioConstants.Event.Fork_Movement_L);
            movementToAudio.Add(Movement.R, AudioConstants.Event.Fork_Movement_R);
            movementToAudio.Add(Movement.PITCH_DOWN, AudioConstants.Event.Fork_Movement_Pitch_UP);
            movementToAudio.Add(Movement.PITCH_UP, AudioConstants.Event.Fork_Movement_Pitch_DOWN);
        }

        protected override void UpdateManager()
        {
            if (forklift.IsMoving())
            {
                // The sound is picked only when movement starts, so a direction change while still
                // moving keeps the first sound until IsMoving turns false. A movement with no
                // entry in the table would throw KeyNotFoundException from the indexer.
                if (ObjectUtil.IsNull(forkAudio))
                {
                    forkAudio = PlayEvent(movementToAudio[forklift.GetMovement()], vehicleService.MainVehicle.Model3D);
                }
            }
            else
            {
                StopEvent(ref forkAudio, true);
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref forkAudio, true);
            // After finalizing, the table is null, so UpdateManager must not run again on this
            // instance.
            movementToAudio.Clear();
            movementToAudio = null;
        }
    }
}
