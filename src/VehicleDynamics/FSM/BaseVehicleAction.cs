/*
 * Gives PlayMaker state actions a component of type T from the main vehicle's dynamics, fetched
 * through the injected vehicle service on every state entry.
 */
using HutongGames.PlayMaker;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace VehicleDynamics.FSM
{
    [ActionCategory("User Vehicle")]
    public abstract class BaseVehicleAction<T> : FsmStateAction where T : class
    {
        protected T component;
        [Inject] private IVehicleService vehicle;
        public override void OnEnter()
        {
            component = vehicle.MainVehicle.Dynamics.GetInteriorComponent<T>();
        }
    }
}
