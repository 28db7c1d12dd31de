/*
 * Builds and drives the training manager steps of an exercise. Init creates one instance of each
 * BaseTrainingManagerStep subtype found by reflection and keeps those whose ShouldAddStep accepts
 * the exercise. It then injects and initializes them and enables the component, so Unity calls
 * Update, which forwards to each step.
 */
using TellaDor.Services.TrainingManager;
using System;
using System.Linq;
using UnityEngine;
using RouteCreator;
using VehicleDynamics;
using TellaDor.Services;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerStepManager : MonoBehaviour, ITrainingManagerStepManager
    {
        [Inject] DiContainer container = null;

        [SerializeField] RouteCreatorManager routeCreatorManager = null;
        [SerializeField] TMLogSimPallets logSimPallets = null;

        public TMLogSimPallets LogSimPallets
        {
            get { return logSimPallets; }
        }

        System.Collections.Generic.Dictionary<Type, BaseTrainingManagerStep> steps;

        public void Awake()
        {
            // Disabled until Init, so Update never runs while steps is unset.
            enabled = false;
        }

        public void Init(IExerciseConfiguration exerciseConfiguration)
        {
            // Each subtype needs a parameterless constructor; the steps are sorted by GetOrder and
            // keyed by their concrete type.
            steps = ReflectionUtils.GetSubTypesOfType(typeof(BaseTrainingManagerStep))
                .Select(type => Activator.CreateInstance(type) as BaseTrainingManagerStep)
                .Where(step => step.ShouldAddStep(exerciseConfiguration))
                .OrderBy(step => step.GetOrder())
                .ToDictionary(step => step.GetType(), step => step);

            foreach (BaseTrainingManagerStep step in steps.Values)
            {
                // All steps are injected before any is initialized, so every injected field is set
                // by the time InitializeInScene runs.
                container.Inject(step);
            }

            foreach (BaseTrainingManagerStep step in steps.Values)
            {
                step.InitializeInScene(exerciseConfiguration);
            }

            enabled = true;
        }

        public void Update()
        {
            foreach (BaseTrainingManagerStep step in steps.Values)
            {
                step.Update();
            }
        }

        public void FinalizeInScene()
        {
            foreach (BaseTrainingManagerStep step in steps.Values)
            {
                step.FinalizeInScene();
            }
        }

        public T GetStep<T>() where T : BaseTrainingManagerStep
        {
            BaseTrainingManagerStep value;
            // Lookup is by exact type, so asking for a base class of a step returns null.
            if (steps.TryGetValue(typeof(T), out value))
            {
                return (T)value;
            }
            return null;
        }
    }
}
