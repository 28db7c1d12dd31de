using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    /// <summary>
    /// Check if the vehicle have collided with any entity
    /// In some mechanisms we cannot use the builin OnCollisionTo component
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Set true FsmBool when a Collision occurs")]
	
	public class OnCollision : FsmStateAction
    {

        //Model
        [Inject]
        public void PostInject(IVehicleService vehicleService) {
            vehicleService.SubscribeVehicleReady(() => {
                query = vehicleService.MainVehicle.Dynamics;
             });
        }

        private IVehicle query;

        public FsmBool Collision;
        
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

		private bool assign = false;

        /// <summary>
        /// Code that runs on entering the state.
        /// </summary>

        public override void OnEnter() {
			// If the vehicle is not ready on entry, OnUpdate keeps retrying the subscription until
			// it is.
			if (ObjectUtil.IsNotNull(query)) {
				query.VehicleRigidbody.OnVehicleCollision += AtCollision;
				assign = true;
			}
		}

        /// <summary>
        /// Code that runs every frame.
        /// </summary>
        public override void OnUpdate() {
            // The assign flag stops the handler from being added more than once.
            if (!assign) {
                if (ObjectUtil.IsNotNull(query)) {
                    query.VehicleRigidbody.OnVehicleCollision += AtCollision;
                    assign = true;
                }
            }
		}

        public override void OnExit() {
			if (ObjectUtil.IsNotNull(query)) {
				query.VehicleRigidbody.OnVehicleCollision -= AtCollision;
				assign = false;
            }
		}

        /// <summary>
        /// Code that runs when a collision occurs
        /// </summary>
        void AtCollision(CollisionData collisionData) {
                Collision.Value = true;
            }
	}
}
