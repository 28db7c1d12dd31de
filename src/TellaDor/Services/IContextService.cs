/*
 * Global store of the current exercise's context: instructor, student, configuration, parameters
 * in original and modified form, statistics, infractions and points. It also holds named variables
 * that are read and written by type. ValidateParameters checks a parameter map, with
 * ExerciseParametersAreValid and OnExerciseParametersValidated beside it.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;

namespace TellaDor.Services
{
    public interface IContextService : IGlobalService
    {
        IInstructor CurrentInstructor { get; }
        IStudent CurrentStudent { get; }
        event System.Action OnExerciseParametersValidated;
        Dictionary<string, string> OriginalExerciseParameteres { get; }
        Dictionary<string, string> ModifiedExerciseParameteres { get; set; }
        Dictionary<string, string> CurrentExerciseStatistics { get; set; }
        string XmlStatistics { get; set; }
        IExerciseConfiguration CurrentExerciseConfiguration { get; set; }
        SimulatorInfo CurrentSimulatorInfo { get; set; }
        InfractionData[] ExerciseInfractions { get; set; }
        ExercisePoints ExercisePoints { get; set; }
        Dictionary<BabelSignal, object> VariablesToBabel { get; }
        bool ExerciseParametersAreValid();
        void ValidateParameters(Dictionary<string, string> parameters);
        void Clear();
        void ClearVariable(string var);
        T GetVariableValue<T>(string name);
        void SetVariableValue<T>(string name, T value, BabelSignal babelSignal = null);
    }
}
