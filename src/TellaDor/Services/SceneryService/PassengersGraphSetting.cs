/*
 * Maps circulation directions to passengers graph assets in a Unity asset. Entries live in a
 * serialized list. GetPassengersGraphAsset scans that list for the requested direction, and
 * UpdateSetting rewrites each entry's read-only display name from its direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.tellador.CommonTools.Utils;
using PathFinding;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "PassengersGraphSetting.asset", menuName = "ScenerySetting/Passengers Graph Setting", order = 2000)]
    public class PassengersGraphSetting : ScenerySetting
    {
        [System.Serializable]
        public class PassengersPackageSetting
        {
            /// <summary>
            /// Name is only a label that UpdateName derives from the direction; lookups never read
            /// it.
            /// </summary>
            [ReadOnly]
            public string Name;
            public EnvironmentParams.TCirculationDirection CirculationDirectionType;
            public GraphAsset passengersGraphAsset;

            public void UpdateName()
            {
                Name = CirculationDirectionType.ToString();
            }
        }

        [SerializeField]
        private List<PassengersPackageSetting> _passengersGraphSetting = new List<PassengersPackageSetting>();

        #region PUBLIC_METHODS

        /// <summary>
        /// Linear search: when directions repeat, the first entry in list order wins, and null
        /// comes back when no entry matches.
        /// </summary>
        public GraphAsset GetPassengersGraphAsset(EnvironmentParams.TCirculationDirection type)
        {
            foreach (var setting in _passengersGraphSetting)
            {
                if (setting.CirculationDirectionType == type)
                {
                    return setting.passengersGraphAsset;
                }
            }

            return null;
        }


        public void UpdateSetting()
        {
            foreach (var setting in _passengersGraphSetting)
            {
                setting.UpdateName();
            }
        }
        #endregion
    }
}
