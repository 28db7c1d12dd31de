/*
 * ScriptableObject wrapping an ExerciseInfoResponse so it can be handed to a HUD screen.
 */
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HUDExerciseInfoScreenData : ScriptableObject
    {
        public ExerciseInfoResponse ExerciseInfoResponse;
    }
}
