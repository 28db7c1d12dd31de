/*
 * Serializable Unity event that carries an exercise parameter value and a flag.
 */
namespace TrainingManager.UI
{
    [System.Serializable]
    public class ExerciseParameterEvent : UnityEngine.Events.UnityEvent<TellaDor.Configuration.ExerciseParamValue, bool>
    {
    }
}
