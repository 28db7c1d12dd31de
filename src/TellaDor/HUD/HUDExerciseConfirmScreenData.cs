/*
 * ScriptableObject carrying string parameters and an exercise configuration to a confirmation
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HUDExerciseConfirmScreenData : ScriptableObject
    {
        public Dictionary<string, string> Params;
        public IExerciseConfiguration ExerciseConfiguration;
    }
}
