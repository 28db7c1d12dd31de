/*
 * ScriptableObject carrying exercise statistics to a HUD screen as string key-value pairs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HUDExcerciseStatisticsScreenData : ScriptableObject
    {
        public Dictionary<string, string> Stats;
    }
}
