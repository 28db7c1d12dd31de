/*
 * Re-renders a ReflectionProbe on this GameObject after environment configurations and completed
 * vehicle spawns. Each event starts a coroutine that waits refreshDelay seconds, then hands the
 * probe render to the CullingQueue tagged with a priority set by the latest distance band.
 * Distance bands only change that priority; they never trigger a render themselves.
 */
using System.Collections;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Core.CullingSystem.Behaviours
{
    public class ReflectionProbeCullingBehaviour : BaseCullingBehaviour
    {
        public float refreshDelay = 2f;

        [Inject]
        private IEnvironmentService environmentService;

        [Inject]
        private IVehicleService vehicleService;

        private ReflectionProbe probe;
        /// <summary>
        /// VeryNear, Near and MidNear give HIGH; Mid and MidFar give MEDIUM; Far and VeryFar give
        /// LOW. LOW applies until the first band call.
        /// </summary>
        private Priority currentPriority = Priority.LOW;
        private Coroutine renderRoutine;

        protected override void Initialize()
        {
            probe = GetComponent<ReflectionProbe>();
            environmentService.OnEnvConfiguration += OnEnvConfiguration;
            vehicleService.OnCompletedSpawn += OnSpawnVehicle;
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            RenderProbe(true);
        }

        private void OnSpawnVehicle()
        {
            RenderProbe(true);
        }

        public override void SetVeryNearDistanceBehaviour()
        {
            currentPriority = Priority.HIGH;
        }

        public override void SetNearDistanceBehaviour()
        {
            currentPriority = Priority.HIGH;
        }

        public override void SetMidNearDistanceBehaviour()
        {
            currentPriority = Priority.HIGH;
        }

        public override void SetMidDistanceBehaviour()
        {
            currentPriority = Priority.MEDIUM;
        }

        public override void SetMidFarDistanceBehaviour()
        {
            currentPriority = Priority.MEDIUM;
        }

        public override void SetFarDistanceBehaviour()
        {
            currentPriority = Priority.LOW;
        }

        public override void SetVeryFarDistanceBehaviour()
        {
            currentPriority = Priority.LOW;
        }

        /// <summary>
        /// Without force nothing is started; both event handlers pass true.
        /// </summary>
        private void RenderProbe(bool force = false)
        {
            if(!force)
                return;

            renderRoutine = StartCoroutine(DelayedRenderProbe());
        }

        private IEnumerator DelayedRenderProbe()
        {
            // WaitForSeconds counts scaled game time. The priority is read after the wait, so a
            // band change during the delay sets the priority the queue receives.
            yield return new WaitForSeconds(refreshDelay);
            Queue.EnqueueProbe(this, () => probe.RenderProbe(), currentPriority);
        }

        public override void Destroy()
        {
            if(environmentService != null)
                environmentService.OnEnvConfiguration -= OnEnvConfiguration;

            if(vehicleService != null)
                vehicleService.OnCompletedSpawn -= OnSpawnVehicle;

            // this != null uses Unity's overloaded equality, which is false once the component has
            // been destroyed, so StopCoroutine is called only on a live component.
            if(this != null && renderRoutine != null)
                StopCoroutine(renderRoutine);
        }
    }
}
