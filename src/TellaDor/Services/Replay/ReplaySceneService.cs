/*
 * Drives replay playback in a scene. Initialization destroys replay-registered scene objects, then
 * a coroutine reads the file header (time step and last index). For each recorded GUID it spawns
 * an object with a ReplayPlayerController that is handed the shared BinaryReader. Once caching
 * finishes, FixedUpdate advances currentTime by one recorded step per physics tick, converts it to
 * a frame index and tells every controller to play that index. Seeking, pausing and stopping act
 * on the same controllers, and the IsPlaying setter raises pause and play events to listeners and
 * the signal bus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Registry;
using UnityEngine;
using Zenject;
using RegistrableIdentity = TellaDor.Services.Registry.RegistrableIdentity;

namespace TellaDor.Services.Replay
{
    public class ReplaySceneService : MonoService, ISceneReplayService
    {
        private readonly string logTag = "ReplayService";
        [Inject] private DiContainer container;
        [Inject] private IOrchestrator orchestrator;
        [Inject] private IGameObjectCreationService gameObjectCreationService;
        [Inject] ReplayFileManager replayFile;
        [Inject] private IRegistryService registryService;
        [Inject] private readonly SignalBus _signalBus;

        /// <summary>
        /// Keyed by the InstanceID read from the file for each spawned object; GetReplayObjectById
        /// looks objects up here.
        /// </summary>
        private Dictionary<int, ReplayPlayerController> replayControllers =
            new Dictionary<int, ReplayPlayerController>();

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        
        public event ReplayProgress OnReplayProgress;
        public event Action OnReplayPause;
        public event Action OnReplayPlay;
        public event Action OnGraphicVehicleReplay;

        private int currentIndex;
        private bool isPlaying;

        public int CurrentReplayIndex
        {
            get => currentIndex;
            // Indices below 10 are raised to 10, so setting 3 stores 10 while setting 250 stores
            // 250.
            private set => currentIndex = value < 10 ? 10 : value;
        }

        public SessionInfo CurrentReplayHeader => replayFile.Session;

        public float ReplayStep { get; private set; }
        /// <summary>
        /// Index that time 0 maps to in RealTimeToIndex, so seeking and timed playback start here
        /// rather than at index 0.
        /// </summary>
        private const int firstStableIndex = 100;
        public float CurrentReplayTime => currentTime;
        private float currentTime;

        /// <summary>
        /// Replay length in seconds; for example, step 0.02 and last index 1100 give 22.
        /// </summary>
        public float LastReplayTime =>
            ReplayStep * LastReplayIndex;

        public int LastReplayIndex { get; private set; }

        public bool IsPlaying
        {
            get => isPlaying;
            // Every assignment, even of the value already held, goes through SetPause, which
            // pauses or unpauses all controllers and raises the matching events.
            private set
            {
                isPlaying = value;
                SetPause();
            }
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceFailedCode.CODE_SERVICE_IN_SCENE_ALREADY_INSTANCED, 1,
                    string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            // CacheReplayFile reads from replayFile.Reader, so the file must already be open.
            if (!replayFile.IsOpen)
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                    OnServiceFailed(this, ServiceFailedCode.CODE_PARAMETER_NULL, 6, "binary_reader_null");
                return;
            }

            // Replay-registered objects already in the scene are destroyed before the coroutine
            // spawns objects from the registry.
            DeleteSceneReplayObjects();
            StartCoroutine(CacheReplayFile());
            // When the orchestrator finishes loading, the replay is rewound to time 0.
            orchestrator.OnLoadComplete += OnOrchestratorLoaded;
        }

        private void DeleteSceneReplayObjects()
        {
            RegistrableIdentity[] registrableIdentities = FindObjectsOfType<RegistrableIdentity>();

            for (int i = 0; i < registrableIdentities.Length; i++)
            {
                // Objects whose name contains "Service" are kept, and so are objects not
                // registered for RegistryType.Replay.
                if (registrableIdentities[i].name.Contains("Service") ||
                    !registrableIdentities[i].IsRegistredOnType(RegistryType.Replay)) continue;

                // DestroyImmediate removes the object within this call rather than at the end of
                // the frame.
                DestroyImmediate(registrableIdentities[i].gameObject);
            }
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            // StopReplay runs first because SetPause walks replayControllers, and that field is
            // set to null a few lines further down.
            StopReplay();
            foreach (var replayController in replayControllers.Values)
            {
                replayController.Destroy();
            }
            replayControllers.Clear();
            replayControllers = null;
            replayFile.CloseFile();
            orchestrator.OnLoadComplete -= OnOrchestratorLoaded;
        }

        /// <summary>
        /// Starts playback at the given frame. The int GoToIndex overload only calls Play on each
        /// controller, so currentTime and CurrentReplayIndex are left unchanged.
        /// </summary>
        public void StartReplay(int index)
        {
            IsPlaying = true;
            GoToIndex(index);
        }


        /// <summary>
        /// Trace with LastReplayIndex 1100, step 0.02 and normalizedTime 0.5: the index is 550 and
        /// currentTime is 11.0. This path floors LastReplayIndex times the fraction directly
        /// instead of calling RealTimeToIndex.
        /// </summary>
        public void StartReplay(float normalizedTime)
        {
            CurrentReplayIndex = Mathf.FloorToInt(LastReplayIndex * normalizedTime);
            currentTime = CurrentReplayIndex * ReplayStep;
            StartReplay(CurrentReplayIndex);
        }

        public void SendReplayPause()
        {
            if (ObjectUtil.IsNotNull(OnReplayPause)) OnReplayPause();
            if(ObjectUtil.IsNotNull(_signalBus)) _signalBus.Fire(new PauseReplaySignal());
        }

        public void SendReplayPlay()
        {
            if (ObjectUtil.IsNotNull(OnReplayPlay)) OnReplayPlay();
            if(ObjectUtil.IsNotNull(_signalBus)) _signalBus.Fire(new PlayReplaySignal());
        }
        
        public void PauseReplay()
        {
            IsPlaying = false;
        }

        public void StopReplay()
        {
            IsPlaying = false;
        }

        /// <summary>
        /// When playback is off, it pauses every controller and raises pause events; otherwise it
        /// unpauses them and raises play events.
        /// </summary>
        private void SetPause()
        {
            if (!IsPlaying)
            {
                foreach (var replayController in replayControllers.Values)
                {
                    replayController.Pause();
                }
                SendReplayPause();
            }
            else
            {
                foreach (var replayController in replayControllers.Values)
                {
                    replayController.Unpause();
                }
                SendReplayPlay();
            }
        }

        /// <summary>
        /// Takes seconds, not an index. The int argument on the next line resolves to the private
        /// int overload. currentTime is set to the given time.
        /// </summary>
        public void GoToIndex(float time)
        {
            currentTime = time;
            CurrentReplayIndex = RealTimeToIndex(time);
            GoToIndex(CurrentReplayIndex);
            // Listeners receive the new position as CurrentReplayIndex divided by LastReplayIndex.
            OnReplayProgress?.Invoke(CurrentReplayNormalized);
        }

        /// <summary>
        /// Seeks from a 0–1 slider value. For example, 0.5 on a 22-second replay gives time 11,
        /// which is then converted to its index. Each controller gets RewindTo rather than Play,
        /// and no progress event is raised.
        /// </summary>
        public void RewindToIndex(float timeNormalized)
        {
            currentTime = MathUtils.Scale(timeNormalized, 0, 1, 0, LastReplayTime);
            CurrentReplayIndex = RealTimeToIndex(currentTime);
            foreach (ReplayPlayerController replayController in replayControllers.Values)
            {
                replayController.RewindTo(CurrentReplayIndex);
            }
        }

        private void GoToIndex(int index)
        {
            foreach (var replayController in replayControllers.Values)
            {
                replayController.Play(index);
            }
        }

        /// <summary>
        /// Reads the file in this layout: a float step, an int last index, then repeated records
        /// until the EndOfFile marker string. Each record starts with a GUID string and an int
        /// InstanceID. Every ReplayPlayerController receives the same reader object, so whatever it
        /// consumes moves the stream on toward the next GUID.
        /// </summary>
        public IEnumerator CacheReplayFile()
        {
            Debug.Log(logTag + " Caching Replay File");
            int pauseIndex = 0;
            BinaryReader reader = replayFile.Reader;
            ReplayStep = reader.ReadSingle();
            LastReplayIndex = reader.ReadInt32();

            string guid = reader.ReadString();
            while (ObjectUtil.IsNotNull(guid) && guid != ReplayCompatibility.EndOfFile)
            {
                GameObject go = registryService.GetGameObjectByGUID(guid, RegistryType.Replay);
                int instanceId = reader.ReadInt32();

                // A GUID with no registered object ends the coroutine without calling
                // FinishInitialization, so OnServiceReady is not raised.
                if (ObjectUtil.IsNull(go))
                {
                    Debug.LogError(logTag + string.Format(" GameObject with replayID [{0}] not found", guid));
                    yield break;
                }

                GameObject spawnedGo = gameObjectCreationService.Create(go);
                spawnedGo.GetComponent<RegistrableIdentity>().InstanceID = instanceId;
                replayControllers.Add(instanceId, new ReplayPlayerController(spawnedGo, container, reader, LastReplayIndex));

                // The counter is pre-incremented, and the coroutine yields a frame after the 10th,
                // 20th and so on spawned object to spread the spawning over several frames.
                if (MathUtils.IsMultipleOf(++pauseIndex, 10)) yield return null;

                guid = reader.ReadString();
            }

            yield return null;
            FinishInitialization();
        }

        private List<GameObject> _graphicVehicles;
        public List<GameObject> GraphicVehicles
        {
            get => _graphicVehicles;
            // Each assignment raises OnGraphicVehicleReplay without arguments; listeners read the
            // list back from this property.
            set
            {
                _graphicVehicles = value;
                if (ObjectUtil.IsNotNull(OnGraphicVehicleReplay)) OnGraphicVehicleReplay();
            }
        }

        private void FinishInitialization()
        {
            foreach (var replayController in replayControllers.Values)
            {
                replayController.FinishInitialization();
            }
            // Sets the physics step to the recorded step, so each FixedUpdate adds exactly one
            // recorded step to currentTime.
            Time.fixedDeltaTime = ReplayStep;
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private void OnOrchestratorLoaded()
        {
            RewindToIndex(0);
        }

        public GameObject GetReplayObjectById(int id)
        {
            // Dictionary indexer, so an id that is not in replayControllers throws
            // KeyNotFoundException.
            return replayControllers[id].ReplayGo;
        }

        public T FindReplayObjectOfType<T>() where T : UnityEngine.Object
        {
            return FindObjectOfType<T>();
        }

        public float GetPercentageFromCurrentIndex()
        {
            // Gives where currentTime sits between CurrentReplayIndex*ReplayStep and one step
            // later, scaled onto 0..1.
            float lower = CurrentReplayIndex * ReplayStep;
            float higher = lower + ReplayStep;
            return MathUtils.Scale(currentTime, lower, higher, 0, 1);
        }

        public int TimeToIndex(float time)
        {
            return RealTimeToIndex(time);
        }

        public float CurrentReplayNormalized
        {
            // The 1f forces float division. If LastReplayIndex is 0, the result is infinity or NaN
            // rather than an exception.
            get { return CurrentReplayIndex * 1f / LastReplayIndex; }
        }

        private int RealTimeToIndex(float time)
        {
            // Maps the range 0..LastReplayTime onto firstStableIndex..LastReplayIndex and
            // truncates the result. Time 0 gives index 100, and LastReplayTime gives
            // LastReplayIndex.
            return (int) MathUtils.Scale(time, 0, LastReplayTime, firstStableIndex, LastReplayIndex);
        }

        public float GetRealTimeCurrentPositionSlider(float timeNormalized)
        {
            // Converts a slider fraction to seconds with the same calculation RewindToIndex uses
            // for currentTime.
            return MathUtils.Scale(timeNormalized, 0, 1, 0, LastReplayTime);
        }

        void FixedUpdate()
        {
            // Nothing advances until the file is cached and playback is on.
            if (!IsServiceReady || !IsPlaying) return;

            currentTime = currentTime + Time.fixedDeltaTime;
            CurrentReplayIndex = RealTimeToIndex(currentTime);
            // Reaching the last index turns IsPlaying off, which pauses the controllers and raises
            // pause events. That last index itself is not played.
            if (CurrentReplayIndex >= LastReplayIndex)
            {
                IsPlaying = false;
                return;
            }

            GoToIndex(CurrentReplayIndex);
        }
    }
}
