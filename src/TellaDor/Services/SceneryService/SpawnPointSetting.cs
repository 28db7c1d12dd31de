/*
 * Maps circulation directions to spawn point prefabs in a Unity asset. GetSpawnPointPrefab returns
 * the prefab of the first list entry with the requested direction, or null if none matches.
 * UpdateSetting rewrites each entry's read-only Name from its direction.
 */
using TellaDor.Services.EnvironmentService;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "SpawnPointSetting.asset", menuName = "ScenerySetting/SpawnPoint Setting", order = 2000)]
    public class SpawnPointSetting : ScenerySetting
    {
        [System.Serializable]
        public class SpawnPointPackageSetting
        {
            /// <summary>
            /// Name is a display label only; call UpdateSetting after changing a direction to
            /// refresh it.
            /// </summary>
            [Assets.tellador.CommonTools.Utils.ReadOnly]
            public string Name;
            public EnvironmentParams.TCirculationDirection CirculationDirectionType;
            public GameObject SpawnPointPrefab;

            public void UpdateName()
            {
                Name = CirculationDirectionType.ToString();
            }
        }

        [SerializeField]
        private List<SpawnPointPackageSetting> _spawnPointSettings = new List<SpawnPointPackageSetting>();

        #region PUBLIC_METHODS

        /// <summary>
        /// When directions repeat, the first match in list order wins.
        /// </summary>
        public GameObject GetSpawnPointPrefab(EnvironmentParams.TCirculationDirection type)
        {
            foreach (var setting in _spawnPointSettings)
            {
                if (setting.CirculationDirectionType == type)
                {
                    return setting.SpawnPointPrefab;
                }
            }

            return null;
        }


        public void UpdateSetting()
        {
            foreach (var setting in _spawnPointSettings)
            {
                setting.UpdateName();
            }
        }
        #endregion
    }
}
