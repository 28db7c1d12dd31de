using System;
using System.Collections.Generic;
using System.IO;
using TellaDor.Configuration;
using TellaDor.Services.Registry;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the simulation: once the scene is loaded, every object registered for the replay
    /// gets a record controller, which records it each fixed step. When the exercise ends the
    /// recording is written as a replay file (version, session, exercise, step, last index, the
    /// objects and the end mark), compressed, as ReplayFileManager and ReplaySceneService read
    /// it: replay_[date and time].smkrz in the folder of the setting Configuration_ReplayPath.
    /// </summary>
    public class ReplayRecordService : MonoService, ISceneService
    {
        private readonly string logTag = "ReplayRecordService";
        [Inject] private DiContainer container;
        [Inject] private IOrchestrator orchestrator;
        [Inject] private IConfiguration configuration;
        [Inject] private IContextService contextService;

        public override event ServiceReady OnServiceReady;
#pragma warning disable 67
        public override event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67

        private readonly List<ReplayRecordController> controllers = new List<ReplayRecordController>();
        private IExerciseConfiguration exercise;
        private bool recording;
        private int index;
        private float step;

        /// <summary>
        /// The file the last recording was written to.
        /// </summary>
        public string ReplayPath { get; private set; }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            exercise = exerciseConfiguration;
            orchestrator.OnLoadComplete += StartRecording;
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private void StartRecording()
        {
            orchestrator.OnLoadComplete -= StartRecording;
            foreach (var identity in FindObjectsOfType<RegistrableIdentity>())
            {
                if (identity.IsRegistredOnType(RegistryType.Replay))
                    controllers.Add(new ReplayRecordController(identity.gameObject, container));
            }
            step = Time.fixedDeltaTime;
            index = 0;
            recording = true;
            Debug.Log(logTag + " Recording " + controllers.Count + " objects");
        }

        private void FixedUpdate()
        {
            if (!recording) return;
            foreach (var controller in controllers)
                controller.Record(index);
            index++;
        }

        /// <summary>
        /// The recording ends with the exercise and is written to its file.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            if (!recording) return;
            recording = false;
            Save(index - 1);
        }

        public void FinalizeInScene()
        {
            orchestrator.OnLoadComplete -= StartRecording;
            recording = false;
            controllers.Clear();
            IsServiceReady = false;
        }

        private void Save(int lastIndex)
        {
            configuration.TryGetValue("Configuration_ReplayPath", out string folder);
            var now = DateTime.Now;
            ReplayPath = Path.Combine(string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder, "replay_" + now.ToString("yyyyMMddHHmmssffff") + ".smkrz");
            var plain = Path.GetTempFileName();
            using (var writer = new BinaryWriter(File.Create(plain)))
            {
                WriteHeader(writer, now);
                writer.Write(step);
                writer.Write(lastIndex);
                foreach (var controller in controllers)
                    controller.ToFile(writer);
                writer.Write(ReplayCompatibility.EndOfFile);
            }
            var result = lzma.LzmaUtilEncode(plain, ReplayPath);
            File.Delete(plain);
            if (result != 1)
                Debug.LogError(string.Format("{0} Cannot write replay file {1}. ErrorCode {2}", logTag, ReplayPath, result));
            else
                Debug.Log(string.Format("{0} Replay saved to {1}: {2} objects, {3} steps of {4} s", logTag, ReplayPath, controllers.Count, lastIndex + 1, step));
            controllers.Clear();
        }

        /// <summary>
        /// Version, session (-3 and date, hour, student, scenery, vehicle) and exercise (template
        /// id, id, title, description and its parameters).
        /// </summary>
        private void WriteHeader(BinaryWriter writer, DateTime now)
        {
            var parameters = contextService.ModifiedExerciseParameteres ?? contextService.OriginalExerciseParameteres ?? new Dictionary<string, string>();
            writer.Write((int)ReplayVersion.v0);
            writer.Write(-3);
            writer.Write(now.ToString("dd/MM/yyyy"));
            writer.Write(now.ToString("HH:mm"));
            writer.Write(contextService.CurrentStudent?.Name ?? "-");
            writer.Write(parameters.TryGetValue("SCENARIO", out var scenery) ? scenery : "-");
            writer.Write(parameters.TryGetValue("VEHICLE_TYPE", out var vehicle) ? vehicle : "-");
            writer.Write(exercise?.ExerciseTemplate?.Id ?? string.Empty);
            writer.Write(exercise?.Id ?? string.Empty);
            writer.Write(exercise?.Title ?? string.Empty);
            writer.Write(exercise?.Description ?? string.Empty);
            writer.Write((short)parameters.Count);
            foreach (var parameter in parameters)
            {
                writer.Write(parameter.Key);
                writer.Write(parameter.Value ?? string.Empty);
            }
        }
    }
}
