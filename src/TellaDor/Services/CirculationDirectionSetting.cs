/*
 * Editor-creatable asset holding one circulation direction value. Its GetSetting hides the base
 * LocalizationSetting version with new and returns null for every T.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;

using System;

namespace TellaDor.Services
{
    [Serializable]
    [CreateAssetMenu(fileName = "CirculationDirectionSetting.asset", menuName = "LocalizationSetting/CirculationDirection Setting", order = 2000)]
    public class CirculationDirectionSetting: LocalizationSetting
    {
      

        [SerializeField] private EnvironmentParams.TCirculationDirection _type;

        public EnvironmentParams.TCirculationDirection CirculationDirectionType
        {
            get => _type;
            set => _type = value;
        }

        public new T GetSetting<T>() where T : ScriptableObject
        {
            return default(T);
        }
    }
}
