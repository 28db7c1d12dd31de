// The engine stand-in's own frame loop, called by the host program and the tests; it stands in for Unity's player loop (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static float fixedAccumulator;

        private class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float repeat;
        }

        /// <summary>Seconds that each frame advances the clock.</summary>
        public static float FrameTime { get; set; } = 0.02f;

        /// <summary>Raised once per frame after LateUpdate, before destroyed objects are removed (the host's input script hooks in here).</summary>
        public static event Action BeforeFrame;

        /// <summary>Raised at the start of each frame, once the clock has advanced, before Start, FixedUpdate and Update.</summary>
        public static event Action FrameStarted;

        /// <summary>Starts a fresh engine: empty scene, clock at zero, random numbers from their fixed seed, data path at the project's Assets folder.</summary>
        public static void Reset(string sceneName = "Main", string dataPath = null)
        {
            Random.InitState(0);
            foreach (var o in Object.live.ToArray()) o.destroyed = true;
            Object.live.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            invokes.Clear();
            BeforeFrame = null;
            FrameStarted = null;
            fixedAccumulator = 0f;
            Time.time = Time.unscaledTime = Time.fixedTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = Time.unscaledDeltaTime = FrameTime;
            SceneManagement.SceneManager.Reset(sceneName);
            Resources.Clear();
            PlayerPrefs.DeleteAll();
            GUIHost.Reset();
            Physics.ResetTriggers();
            Networking.NetworkServer.Reset();
            Networking.NetworkClient.Reset();
            Application.dataPath = dataPath ?? FindDataPath();
        }

        private static string FindDataPath()
        {
            var env = Environment.GetEnvironmentVariable("SIM_DATA_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "src", "Assets");
                if (Directory.Exists(candidate)) return candidate.Replace('\\', '/');
            }
            return Directory.GetCurrentDirectory().Replace('\\', '/');
        }

        internal static void Register(MonoBehaviour mb)
        {
            if (!behaviours.Contains(mb)) behaviours.Add(mb);
        }

        /// <summary>Takes a GameObject out of the scene, as a prefab asset: it is kept, inactive in no scene, for Instantiate to copy.</summary>
        public static void MakeAsset(GameObject go)
        {
            SceneManagement.SceneManager.RemoveRoot(go);
            go.sceneValue = default;
        }

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));
        internal static void NextFrame(Action action) => nextFrame.Add(action);

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        /// <summary>Closes the player as the engine does when it quits: Application.quitting, OnApplicationQuit to each live behaviour, then every scene's objects are destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            Application.Quit();
            foreach (var mb in Live()) Messages.Send(mb, "OnApplicationQuit");
            foreach (var root in SceneManagement.SceneManager.AllRoots()) if (root) root.DestroyNow();
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = Mathf.Min(FrameTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Raise(FrameStarted);

            foreach (var action in nextFrame.ToArray()) { nextFrame.Remove(action); Guard(action); }

            foreach (var mb in Live())
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Messages.Send(mb, "Start"); }

            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "FixedUpdate");
                Physics.StepTriggers();
                Time.inFixedTimeStep = false;
                StepCoroutines(Coroutine.Phase.Fixed);
            }

            foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update");
            StepInvokes();
            StepCoroutines(Coroutine.Phase.Update);
            foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "LateUpdate");
            Raise(BeforeFrame);
            GUIHost.BeginPass();
            foreach (var mb in Live()) if (mb.started && mb.isActiveAndEnabled && Messages.Has(mb, "OnGUI")) Messages.Send(mb, "OnGUI");
            GUIHost.EndPass();
            StepCoroutines(Coroutine.Phase.EndOfFrame);

            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.at > Time.time) continue;
                destroyQueue.Remove(entry);
                if (entry.target) entry.target.DestroyNow();
            }
        }

        private static MonoBehaviour[] Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToArray();
        }

        private static void StepCoroutines(Coroutine.Phase phase)
        {
            foreach (var mb in Live())
                foreach (var co in mb.coroutines.ToArray())
                    if (co.Ready(phase)) co.Advance();
        }

        private static void StepInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (entry.at > Time.time || !invokes.Contains(entry)) continue;
                if (entry.repeat > 0f) entry.at += entry.repeat;
                else invokes.Remove(entry);
                if (entry.target && entry.target.isActiveAndEnabled) Messages.Send(entry.target, entry.method);
            }
        }

        /// <summary>Each of the event's handlers in turn, what one throws logged as the engine does.</summary>
        private static void Raise(Action handlers)
        {
            if (handlers != null) foreach (Action handler in handlers.GetInvocationList()) Guard(handler);
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
