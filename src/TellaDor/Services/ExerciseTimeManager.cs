using System;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The exercise's clock. An exercise with a system time limit (its template's ExerciseTime,
    /// in seconds) counts down from it and is completed when it reaches zero; an ExerciseTime of
    /// 0 means no system time limit, and the clock counts the time played up. The clock runs from
    /// the scene's initialization until the exercise ends.
    /// </summary>
    public class ExerciseTimeManager : ISceneService, ITickable
    {
        private int exerciseTime;
        private float startTime;
        private float endTime = -1f;
        private bool running;
        private bool completed;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
#pragma warning disable 67
        public event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67

        /// <summary>
        /// Raised once, when a limited exercise's time runs out.
        /// </summary>
        public event Action OnExerciseCompleted;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            exerciseTime = exerciseConfiguration?.ExerciseTemplate?.ExerciseTime ?? 0;
            startTime = Time.time;
            endTime = -1f;
            running = true;
            completed = false;
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// The seconds left of a limited exercise (negative once it is over), or the seconds
        /// played of an unlimited one.
        /// </summary>
        public float GetTime()
        {
            float played = (endTime < 0f ? Time.time : endTime) - startTime;
            return exerciseTime > 0 ? exerciseTime - played : played;
        }

        public void Tick()
        {
            if (!running || completed || exerciseTime <= 0 || GetTime() > 0f) return;
            completed = true;
            Debug.Log("Exercise time over (" + exerciseTime + " s)");
            OnExerciseCompleted?.Invoke();
        }

        /// <summary>
        /// The clock stops when the exercise ends.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            if (running) endTime = Time.time;
            running = false;
        }

        public void FinalizeInScene()
        {
            OnExerciseEndInScene();
            IsServiceReady = false;
        }
    }
}
