/*
 * Drives the forklift mast and mast-hydraulics animators from the lifter's state instead of
 * letting them play over time. Init captures each animator's current state hash and sets its speed
 * to 0. Each update then jumps the mast to the normalized lift value and the hydraulics to the
 * tilt remapped into 0 to 1.
 */
using UnityEngine;
using UnityEngine.Assertions;
using VehicleDynamics;

namespace TellaDor.Vehicles
{
    public class LifterVehicleBehaviour : BaseUserVehicleBehaviour
    {
        private ILifter _lifter;
        
        //Animators
        private Animator _animatorMast;
        private Animator _animatorMastHydraulic;
        private int _runningMastStateHash;
        private int _runningMastHydraulicStateHash;
        /// <summary>
        /// MinAngle and MaxAnge set the tilt range that is mapped onto the hydraulics animation's 0
        /// to 1 timeline.
        /// </summary>
        public float MinAngle = -11;
        public float MaxAnge = 6;
        private AGXForkliftDescriptor _forkLiftDescriptor;
        
        public override void InitWithDependencies(IContainer container) {
            _lifter = container.GetVehicleComponent<ILifter>();
            _forkLiftDescriptor = container.GetVehicleComponent<AGXForkliftDescriptor>();
            
            _animatorMast = _forkLiftDescriptor.MastAnimatorController;
            // Both animators must be assigned in the descriptor, because the hash lookups below
            // dereference them.
            Assert.IsNotNull(_animatorMast, "MastAnimatorController property in AGXForkliftDescriptor cannot be null");
            _animatorMastHydraulic = _forkLiftDescriptor.MastHydraulicsAnimatorController;
            Assert.IsNotNull(_animatorMastHydraulic, "MastHydraulicsAnimatorController property in AGXForkliftDescriptor cannot be null");

            // The state active at init is the one scrubbed from then on; the hash is taken from
            // layer 0.
            _runningMastStateHash = _animatorMast.GetCurrentAnimatorStateInfo(0).shortNameHash;
            // With speed 0 the animator never advances by itself, so only the Play calls with a
            // normalized time move the pose.
            _animatorMast.speed = 0f;
            _animatorMast.Play(_runningMastStateHash, 0, 0f);
            _runningMastHydraulicStateHash = _animatorMastHydraulic.GetCurrentAnimatorStateInfo(0).shortNameHash;
            _animatorMastHydraulic.speed = 0f;
        }

        /// <summary>
        /// NormalizedLiftValue is passed directly as the normalized time, while TiltValue is
        /// remapped from the MinAngle to MaxAnge range onto 0 to 1 before use.
        /// </summary>
        public override void OnUpdate() {
            //Animator Forks
            _animatorMast.Play(_runningMastStateHash, 0, _lifter.NormalizedLiftValue);
            //Animator hydraulics
            _animatorMastHydraulic.Play(_runningMastHydraulicStateHash, 0, MathUtils.Scale(_lifter.TiltValue, MinAngle, MaxAnge, 0, 1));
        }
    }
}
