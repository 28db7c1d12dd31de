// Stand-in for MEC (More Effective Coroutines): a component that runs float-yielding routines.
// A routine yields the time at which it wants to go on (0 or a past time: the next frame);
// float.NaN makes it wait for the routine given to WaitUntilDone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public class Timing : MonoBehaviour
    {
        private class Routine
        {
            public IEnumerator<float> body;
            public float resumeAt;
            public IEnumerator<float> waitingFor;
        }

        private static Timing instance;
        private readonly Dictionary<Segment, List<Routine>> routines = new Dictionary<Segment, List<Routine>>
        {
            { Segment.Update, new List<Routine>() },
            { Segment.FixedUpdate, new List<Routine>() },
            { Segment.LateUpdate, new List<Routine>() }
        };
        private static IEnumerator<float> pendingWait;

        public static Timing Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("Movement Effects").AddComponent<Timing>();
                return instance;
            }
        }

        public float LocalTime => Time.time;

        public static float WaitForSeconds(float waitTime)
        {
            return Instance.LocalTime + waitTime;
        }

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, Segment segment = Segment.Update)
        {
            return Instance.RunCoroutineOnInstance(coroutine, segment);
        }

        public IEnumerator<float> RunCoroutineOnInstance(IEnumerator<float> coroutine, Segment segment = Segment.Update)
        {
            if (coroutine == null) return null;
            var routine = new Routine { body = coroutine };
            routines[segment].Add(routine);
            Step(routine);
            return coroutine;
        }

        public bool KillCoroutineOnInstance(IEnumerator<float> coroutine)
        {
            foreach (var list in routines.Values)
                if (list.RemoveAll(r => r.body == coroutine) > 0) return true;
            return false;
        }

        public static void CallDelayed(float delay, Action action)
        {
            RunCoroutine(Delayed(delay, action));
        }

        private static IEnumerator<float> Delayed(float delay, Action action)
        {
            yield return WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Starts the other routine on the given instance if it is not running there, and makes
        /// the routine that yields the returned NaN wait until it ends.
        /// </summary>
        public static float WaitUntilDone(IEnumerator<float> otherCoroutine, bool warnOnIssue, Timing instance)
        {
            if (instance == null) instance = Instance;
            if (!instance.IsRunning(otherCoroutine)) instance.RunCoroutineOnInstance(otherCoroutine);
            if (!instance.IsRunning(otherCoroutine))
            {
                if (warnOnIssue) Debug.LogWarning("WaitUntilDone: the routine had already ended.");
                return 0f;
            }
            pendingWait = otherCoroutine;
            return float.NaN;
        }

        private bool IsRunning(IEnumerator<float> coroutine)
        {
            foreach (var list in routines.Values)
                if (list.Exists(r => r.body == coroutine)) return true;
            return false;
        }

        private static bool IsRunningAnywhere(IEnumerator<float> coroutine)
        {
            foreach (var timing in FindObjectsOfType<Timing>())
                if (timing.IsRunning(coroutine)) return true;
            return false;
        }

        private void Step(Routine routine)
        {
            if (routine.waitingFor != null)
            {
                if (IsRunningAnywhere(routine.waitingFor)) return;
                routine.waitingFor = null;
            }
            else if (Time.time < routine.resumeAt) return;

            bool goesOn;
            pendingWait = null;
            try
            {
                goesOn = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                goesOn = false;
            }
            if (!goesOn)
            {
                foreach (var list in routines.Values) list.Remove(routine);
                return;
            }
            float next = routine.body.Current;
            if (float.IsNaN(next))
                routine.waitingFor = pendingWait;
            else
                routine.resumeAt = next;
        }

        private void Run(Segment segment)
        {
            foreach (var routine in routines[segment].ToArray())
                if (routines[segment].Contains(routine)) Step(routine);
        }

        private void Update() { Run(Segment.Update); }
        private void FixedUpdate() { Run(Segment.FixedUpdate); }
        private void LateUpdate() { Run(Segment.LateUpdate); }

        private void OnDestroy()
        {
            foreach (var list in routines.Values) list.Clear();
            if (instance == this) instance = null;
        }
    }
}
