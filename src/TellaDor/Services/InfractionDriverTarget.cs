/*
 * Tracks a driver's remaining license points during an exercise. Points start at the exercise's
 * total, and each infraction listed in the exercise maps its numeric id to a point cost. Each
 * infraction the service reports that is in this map subtracts its cost, with a floor of -99.
 * FinalizeInScene unsubscribes from the service and discards the map.
 */
using System;
using System.Collections.Generic;
using TrainingManager;
using TellaDor.Services.Infraction;

namespace TellaDor.Services {

    public class InfractionDriverTarget {

        private IInfractionService _infractionService;
        private Dictionary<InfractionId, int> infractionToPoints = new Dictionary<InfractionId, int>();

        public int MaxPoints { get; }
        public int CurrentPoints { get; private set; }

        /// <summary>
        /// Lowest score allowed, so repeated infractions stop lowering CurrentPoints once it
        /// reaches -99.
        /// </summary>
        private int minPoints = -99;

        public InfractionDriverTarget(
            IExerciseConfiguration exerciseConfiguration,
            IInfractionService infractionService) {

            _infractionService = infractionService;

            MaxPoints = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.TotalLicensePoints;
            CurrentPoints = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.TotalLicensePoints;

            // When the exercise's infraction list is null, the map stays empty and no infraction
            // costs points.
            if (HasInfractions(exerciseConfiguration.ExerciseTemplate)) {
                LoadInfractions(exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Infractions);
            }

            infractionService.SubscribeAnyInfraction(OnInfraction);
        }

        private bool HasInfractions(IExerciseTemplate exercise) {
            return ObjectUtil.IsNotNull(exercise.TrainingManagerExercise.Infractions);
        }

        private void LoadInfractions(List<TMInfraction> infractions) {
            foreach (var infraction in infractions) {
                // Each id string must parse as an integer, or Parse throws. A repeated id makes
                // Add throw.
                infractionToPoints.Add((InfractionId)Int32.Parse(infraction.Id), infraction.Points);
            }
        }

        private void OnInfraction(InfractionEventData infractionData) {
            // Infractions missing from the exercise's list cost nothing.
            if (infractionToPoints.ContainsKey(infractionData.Id)) {
                CurrentPoints -= infractionToPoints[infractionData.Id];
            }

            // Example: with 5 points left, an infraction costing 110 gives -105, which is raised
            // to -99.
            if (CurrentPoints < minPoints) {
                CurrentPoints = minPoints;
            }
        }

        public void FinalizeInScene() {
            _infractionService.UnSubscribeAnyInfraction(OnInfraction);
            this.infractionToPoints.Clear();
            this.infractionToPoints = null;
        }
    }
}
