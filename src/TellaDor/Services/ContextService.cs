/*
 * Holds per-session exercise state for the student and the optional instructor: original and
 * modified parameters, statistics, configuration, infractions, and a name-keyed variable store
 * whose chosen entries are mirrored into a second map keyed by BabelSignal. GlobalInitialization
 * subscribes OnReset to the workflow's login and end-of-simulation events, and Dispose removes
 * those handlers. OnReset empties only the BabelSignal map. ValidateParameters stores a non-empty
 * parameter set and raises OnExerciseParametersValidated. Clear resets the people, both variable
 * maps, parameters, statistics and the validated flag.
 */
using System.Collections.Generic;
using Zenject;
using TellaDor.Services.WorkFlow;
using TellaDor.Services.Infraction;

namespace TellaDor.Services {
    public class ContextService : IContextService{
        public IInstructor CurrentInstructor { get; }
        public IStudent CurrentStudent { get; }
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event System.Action OnExerciseParametersValidated;
        /// <summary>
        /// Setting the originals also points the modified map at the same dictionary instance, so
        /// edits made through ModifiedExerciseParameteres change the originals until a different
        /// dictionary is assigned to it. Both getters create an empty dictionary on first read if
        /// none is set.
        /// </summary>
        public Dictionary<string, string> OriginalExerciseParameteres { get => _CurrentExerciseParameteres ?? (_CurrentExerciseParameteres = new Dictionary<string, string>()); private set {_CurrentExerciseParameteres = value; _ModifiedExerciseParameteres = _CurrentExerciseParameteres;} }
        public Dictionary<string, string> ModifiedExerciseParameteres { get => _ModifiedExerciseParameteres ?? (_ModifiedExerciseParameteres = new Dictionary<string, string>()); set => _ModifiedExerciseParameteres = value; }
        public Dictionary<string, string> CurrentExerciseStatistics { get => _CurrentExerciseStatistics ?? (_CurrentExerciseStatistics = new Dictionary<string, string>()); set => _CurrentExerciseStatistics = value; }
        public string XmlStatistics { get => _XmlStatistics; set => _XmlStatistics = value; }
        public IExerciseConfiguration CurrentExerciseConfiguration { get => _CurrentExerciseConfiguration; set => _CurrentExerciseConfiguration = value; }
        public SimulatorInfo CurrentSimulatorInfo { get => _CurrentSimulatorInfo; set => _CurrentSimulatorInfo = value; }
        public InfractionData[] ExerciseInfractions { get; set; }
        public ExercisePoints ExercisePoints { get; set; }
        public Dictionary<BabelSignal, object> VariablesToBabel { get => _variablesToBabel; }
        private Dictionary<string, string> _CurrentExerciseParameteres;
        private Dictionary<string, string> _ModifiedExerciseParameteres;
        private Dictionary<string, string> _CurrentExerciseStatistics;
        private string _XmlStatistics;
        Dictionary<string, object> _variables = new Dictionary<string, object>();
        Dictionary<BabelSignal, object> _variablesToBabel = new Dictionary<BabelSignal, object>();
        IWorkflowService _workflowService;
        IExerciseConfiguration _CurrentExerciseConfiguration;
        SimulatorInfo _CurrentSimulatorInfo;

        /// <summary>
        /// InjectOptional lets Zenject pass null when no instructor is bound, so CurrentInstructor
        /// may be null; Clear uses the null-conditional call for that reason.
        /// </summary>
        public ContextService(IStudent student, [InjectOptional] IInstructor instructor, IWorkflowService workflowService) {
            CurrentStudent = student;
            CurrentInstructor = instructor;
            _workflowService = workflowService;
        }

        /// <summary>
        /// Readiness is set and announced synchronously, right after the two reset handlers are
        /// attached.
        /// </summary>
        public void GlobalInitialization(){
            _workflowService.OnLogin += OnReset;
            _workflowService.OnEndSimulation += OnReset;
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void Dispose(){
            _workflowService.OnLogin -= OnReset;
            _workflowService.OnEndSimulation -= OnReset;
        }

        /// <summary>
        /// Becomes true only through ValidateParameters with a non-empty dictionary and false again
        /// only in Clear; OnReset leaves it alone.
        /// </summary>
        bool parametersValidated = false;
        public bool ExerciseParametersAreValid(){
            return parametersValidated;
        }

        public void ValidateParameters(Dictionary<string, string> parameters){
            // An empty dictionary is ignored entirely: the previous parameters and flag stay as
            // they were and no event fires.
            if (parameters.Count == 0) return;
            // The caller's dictionary is stored by reference, so a later Clear empties that same
            // instance.
            OriginalExerciseParameteres = parameters;
            parametersValidated = true;
            if (ObjectUtil.IsNotNull(OnExerciseParametersValidated)) OnExerciseParametersValidated();
        }

        public void Clear(){
            CurrentStudent?.Reset();
            CurrentInstructor?.Reset();
            _variables.Clear();
            _variablesToBabel.Clear();
            _CurrentExerciseParameteres?.Clear();
            _CurrentExerciseStatistics?.Clear();
            _ModifiedExerciseParameteres?.Clear();
            parametersValidated = false;
        }

        /// <summary>
        /// Runs on login and on end of simulation; it clears only the BabelSignal mirror, leaving
        /// _variables and the parameters intact.
        /// </summary>
        public void OnReset(){
            _variablesToBabel.Clear();
        }

        public void ClearVariable(string var){
            if(_variables.ContainsKey(var)) _variables.Remove(var);
        }

        /// <summary>
        /// Missing names yield default(T); a stored value of a different type fails at the cast,
        /// e.g. an int stored and read as long throws InvalidCastException on unboxing.
        /// </summary>
        public T GetVariableValue<T>(string name){
            if(_variables.ContainsKey(name)) return (T)_variables[name];
            else return default(T);
        }

        /// <summary>
        /// The name entry is overwritten on every call; with a signal the value is also written
        /// under that signal, and ClearVariable does not remove it from that second map.
        /// </summary>
        public void SetVariableValue<T>(string name, T value, BabelSignal babelSignal = null){
            _variables[name] = value;
            if(babelSignal != null) _variablesToBabel[babelSignal] = value;
        }
    }
}
