/*
 * Base component that drives a set of input modules for one vehicle. Zenject calls Init, which
 * gathers the modules, injects their dependencies and decides whether the component is enabled.
 * SetUserVehicle then binds the vehicle's dynamics and initializes every gathered module with it
 * and the input service. From then on Unity's Update, FixedUpdate and OnDestroy are forwarded to
 * each module in array order, and destruction disposes them.
 */
using Rewired;

using TellaDor.Services;
using TellaDor.Vehicles;

using System.Linq;

using UnityEngine;
using Zenject;

using Assert = UnityEngine.Assertions.Assert;

namespace VehicleDynamics.Input
{
    public abstract class BaseInput : MonoBehaviour, IUserVehicleReliant
    {
        protected IVehicle vehicle;
        protected IInputService inputService;

        /// <summary>
        /// Filled once in Init. Until then the count is zero, so the forwarding loops do nothing.
        /// </summary>
        BaseInputModule[] inputModules;
        int inputModuleCount;

        [Inject]
        public virtual void Init(DiContainer container, IInputService input)
        {
            inputService = input;
            inputModules = GetInputModules();
            inputModuleCount = inputModules.Length;
            for (int i = 0; i < inputModuleCount; i++)
            {
                container.Inject(inputModules[i]);
            }
            DetermineEnabled();
        }

        protected virtual BaseInputModule[] GetInputModules()
        {
            // Only modules that are enabled at injection time are kept. A module enabled later is
            // never driven by this component.
            return ReflectionUtils.GetAllFields<BaseInputModule>(this)
                                  .Where(inputModule => inputModule.enabled)
                                  .ToArray();
        }

        public void SetUserVehicle(IUserVehicle userVehicle)
        {
            vehicle = userVehicle.Dynamics;
            Assert.IsNotNull(vehicle);
            // InternalInit runs before DetermineEnabled, so subclasses can set the state that
            // decides the enabled flag.
            InternalInit(userVehicle.Dynamics);
            DetermineEnabled();

            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].Init(vehicle, inputService);
            }
        }

        protected virtual void InternalInit(IVehicle vehicle)
        {

        }

        /// <summary>
        /// Just after InternalInit if needed or after script initialization
        /// </summary>
        protected virtual void DetermineEnabled()
        {
        }

        protected virtual void Update()
        {
            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].Update();
            }
        }

        protected virtual void FixedUpdate()
        {
            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].FixedUpdate();
            }
        }

        void OnDestroy()
        {
            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].Dispose();
            }
        }
    }
}
