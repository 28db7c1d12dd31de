/*
 * Forwards the vehicle service's spawn start and spawn completion notifications to two FSM events.
 * The handlers are attached in OnEnter and detached in OnExit, so events are sent only while the
 * state is active.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    /// <summary>
    /// Attempts to send an event as a vehicle is respawned
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Send an event if the vehicle is respawned. Full mechanism")]
    public class OnRespawnExtended : FsmStateAction {

        private IVehicleService _vehicleService;

        [Inject]
        public void Construct(IVehicleService vehicleService) {
            _vehicleService = vehicleService;
        }
        
        public FsmEvent OnStartSpawnEvent;
        public FsmEvent OnCompletedSpawnEvent;

        /// <summary>
        /// There is no guard flag here, so each OnEnter adds handlers and relies on a matching
        /// OnExit to remove them.
        /// </summary>
        public override void OnEnter() {
            _vehicleService.OnStartSpawn += HandleOnStartSpawn;
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;
        }

        public override void OnExit() {
            _vehicleService.OnStartSpawn -= HandleOnStartSpawn;
            _vehicleService.OnCompletedSpawn -= HandleOnCompletedSpawn;
        }
        
        void HandleOnStartSpawn() {
            // An unassigned event is skipped, so either event may be left empty when only one
            // phase matters.
            if(OnStartSpawnEvent != null) Fsm.Event(OnStartSpawnEvent);
        }
        
        void HandleOnCompletedSpawn() {
            if(OnCompletedSpawnEvent != null) Fsm.Event(OnCompletedSpawnEvent);
        }
    }
}
