/*
 * Acts as the scene-side hub of a training exercise. It subscribes to the orchestrator, holds the
 * Mojo manager, smart exercise, smart vehicle and prefab components of its GameObject, and
 * forwards step, audio, objective and report requests to the objects that handle them.
 * InitializeInScene must run first: it subscribes to the load event, initializes the step manager
 * and raises OnServiceReady. The exercise starts when loading completes, and OnExerciseEndInScene
 * and FinalizeInScene tear it down. Report variables live in a string dictionary owned by this
 * service.
 */
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using RouteCreator;
using TellaDor.Services.Infraction;
using TellaDor.Exceptions;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Locutions;
using TellaDor.Services.TrainingManager;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Traffic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// This service is a TrainingManager Mediator for the scene. Mediator pattern.
    /// </summary>
    public class TrainingManagerSceneService : MonoBehaviour, ITrainingManagerSceneService
    {
        [Inject] IOrchestrator orchestrator = null;
        [Inject] IContextService context = null;
        [Inject] IGlobalLocutionService locutionService = null;
        /// <summary>
        /// tmGlobalService is optional and may stay null; the other services are expected to be
        /// bound.
        /// </summary>
        [InjectOptional] ITrainingManagerGlobalService tmGlobalService = null;
        [Inject] IDataBusService dataBusService;
        [Inject] IOutputService outputService;
        [Inject] IInfractionService infractionService;

        [SerializeField] TrainingManagerStepManager stepManager = null;
        [SerializeField] TrainingManagerAudioManager audioManager = null;

        public Dictionary<string, GameObject> SceneTMPallets { get; } = new Dictionary<string, GameObject>();

        private IExerciseConfiguration exercise;
        private UnityEngine.Video.VideoClip exerciseVideo;

        private Dictionary<string, string> reportVariables = new Dictionary<string, string>();

        [HideInInspector]
        public HCOM_IG_NavigationSystem navSysHudController;
        [HideInInspector]
        public bool _isNavigationSystemActive = false;

        public SetNavigationSystemActive setNavigationSystemActive;
        public StopNavigationSystem stopNavigationSystem;

        /// <summary>
        /// Signals written back to zero when the exercise ends in the scene.
        /// </summary>
        private BabelSignal[] TMBabelSignals =
        {
            BabelSignal.SetQuizMode,
            BabelSignal.SetQuizTime
        };

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; } = false;

        public event System.Action OnExerciseEnded;
        public event ServiceReady OnServiceReady;
        /// <summary>
        /// Add and remove are empty, so handlers attached here are discarded and the event is never
        /// raised.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed
        {
            add { }
            remove { }
        }

        public SmartExercise SmartExercise { get; private set; }
        public SmartUserVehicle SmartUserVehicle { get; private set; }
        public TrainingManagerScenePrefabs Prefabs { get; private set; }
        public MojoSharp.MojoManager MojoManager { get; private set; }

        public string ParsingErrors { get; set; }


        #region Service_control
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // FinalizeInScene removes this same handler.
            orchestrator.OnLoadComplete +=OnLoadCompleted;

            exercise = exerciseConfiguration;
            // These components are read from this service's own GameObject; GetComponent gives
            // null for any that is absent.
            this.MojoManager = GetComponent<MojoSharp.MojoManager>();
            this.SmartExercise = GetComponent<SmartExercise>();
            this.SmartUserVehicle = GetComponent<SmartUserVehicle>();
            this.Prefabs = GetComponent<TrainingManagerScenePrefabs>();

            this.audioManager.EnableAudioSource(true);

            this.stepManager.Init(exerciseConfiguration);

            // Readiness is reported only after the steps are created and initialized, so listeners
            // can already call GetStep.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private void OnLoadCompleted()
        {
            // The exercise starts on load only when the context variable ExerciseType is true;
            // otherwise nothing starts here.
            if (context.GetVariableValue<bool>("ExerciseType"))
            {
                SetExerciseOptions();
                StartExercise();
            }
                
        }

        private void SetExerciseOptions()
        {
            // tmGlobalService is optional, so the options are applied only when it is bound.
            if (tmGlobalService != null)
                infractionService.SetDisplayInfractions(tmGlobalService.GetOptions().ShowInfractionPopups);
        }

        private void StartExercise()
        {
            SmartExercise.OnStart();
        }

        public void Reboot()
        {
            // The orchestrator reboot runs first, then the exercise starts again without waiting
            // for a new load event.
            this.orchestrator.InvokeReboot();
            StartExercise();
        }

        public void FinalizeInScene()
        {
            this.orchestrator.OnLoadComplete -= OnLoadCompleted;
            stepManager.FinalizeInScene();
            this.locutionService.ClearLocutions();
            tmGlobalService?.Clear();

            
        }

        void ResetTMBabelSignals()
        { 
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (BabelSignal signal in TMBabelSignals)
                outputService.WriteValue(signal, 0.0f);
            

            
            
        }

        public void OnExerciseEndInScene()
        {
            // Signals are zeroed, speech and audio are stopped, then the static exerciseFinished
            // flag is set, which every VirtualMachine user shares.
            ResetTMBabelSignals();

            locutionService.Stop();
            audioManager.EnableAudioSource(false);
            MojoSharp.Machine.VirtualMachine.exerciseFinished = true;
            SmartExercise.ExerciseUpdateExecute = false;
        }

        /// <summary>
        /// Only raises OnExerciseEnded; the scene cleanup in OnExerciseEndInScene is a separate
        /// call.
        /// </summary>
        public void EndExercise()
        {

            OnExerciseEnded?.Invoke();
        }
        #endregion



        #region TMManager_Iface

        public void AddSmartObject(SmartObject smartGo)
        {
            this.MojoManager.Context.AddSmartObject(smartGo);
        }

        /// <summary>
        /// Declares the objective in the Mojo context under the goal's alias with its repetition
        /// count; GetObjective reads it back by that alias.
        /// </summary>
        public void DeclareObjective(global::TrainingManager.TMGoal goal)
        {
            this.MojoManager.Context.Objectives.Declare(goal.Alias, goal.Repetitions);
        }

        public MojoSharp.Context.Objective GetObjective(global::TrainingManager.TMGoal goal)
        {
            return this.MojoManager.Context.Objectives.GetValue(goal.Alias);
        }

        public string GetExerciseFolder()
        {
            // Example: for TMFilePath D:\TM\Lesson1\ex.xml the directory is D:\TM\Lesson1, and
            // splitting on backslashes returns Lesson1.
            string currentFolder = context.GetVariableValue<string>("TMFilePath");
            string[] parts = Path.GetDirectoryName(currentFolder).Split('\\');
            return parts.Last();
        }

        public string VideoPathRoot()
        {
            return "File://" + Application.streamingAssetsPath + "/TrainingManager/" + GetExerciseFolder() + "/videos";
        }

        public string GifPathRoot()
        {
            return Application.streamingAssetsPath + "/TrainingManager/" + GetExerciseFolder() + "/gif";
        }

        public string AudioPathRoot()
        {
            return Application.streamingAssetsPath + "/TrainingManager/" + GetExerciseFolder() + "/audio";
        }

        public T GetStep<T>() where T : BaseTrainingManagerStep
        {
            return stepManager.GetStep<T>();
        }

        public void PlayAudioClip(string id)
        {
            audioManager.PlayAudioClip(id);
        }

        public void LoadAudioClip(string id, string path)
        {
            audioManager.LoadAudioClip(id, path);
        }

        public void StopAudioClip()
        {
            audioManager.StopAudioClip();
        }

        public void SetReportVariable(string key, string value)
        {
            // Overwrites any earlier value for the same key.
            this.reportVariables[key] = value;
        }

        public string GetReportVariable(string key)
        {
            // A missing key logs an error and yields an empty string.
            if (reportVariables.ContainsKey(key)) return reportVariables[key];

            
            Debug.LogError($"Could not get the value for variable '{key}'. Returning 0.");
            return string.Empty;
        }

        /// <summary>
        /// Returns the variables to be used in the Reports
        /// </summary>
        public Dictionary<string, string> GetReportVariables() => reportVariables;

        public void RemoveReportVariable(string key)
        {
            // Remove returns false for an absent key, and that case is only logged.
            if (!reportVariables.Remove(key))
                Debug.LogError($"Could not remove variable '{key}'");
        }

        public TMLogSimPallets GetLogSimPallets() => stepManager.LogSimPallets;
        #endregion

        public delegate void SetNavigationSystemActive(GameObject target);
        public delegate void StopNavigationSystem();
    }
}
