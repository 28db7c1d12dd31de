/*
 * Serializable group of four per-localization setting assets, each exposed through a get/set
 * property, plus a lookup by type.
 */
using Assets.tellador.Services.TerrainService;
using UnityEngine;

using System;

namespace TellaDor.Services
{
    [Serializable]
    public class LocalizationDataModifier
    {
        [SerializeField] private VegetationLocalizationSetting _vegetationLocalizationSetting;
        [SerializeField] private TrafficSpeedsSetting          _trafficSpeedsSetting;
        [SerializeField] private TerrainLocalizationSetting    _terrainSetting;
        [SerializeField] private CirculationDirectionSetting    _spawnPointSetting;

        public VegetationLocalizationSetting VegetationLocalizationSetting
        {
            get => _vegetationLocalizationSetting;
            set => _vegetationLocalizationSetting = value;
        }

        public TrafficSpeedsSetting TrafficSpeedsSetting
        {
            get => _trafficSpeedsSetting;
            set => _trafficSpeedsSetting = value;
        }

        public TerrainLocalizationSetting TerrainSetting
        {
            get => _terrainSetting;
            set => _terrainSetting = value;
        }

        public CirculationDirectionSetting SpawnPointSetting
        {
            get => _spawnPointSetting;
            set => _spawnPointSetting = value;
        }

        /// <summary>
        /// Tests the fields in a fixed order and returns the first whose runtime type is T or
        /// derives from it. Unassigned fields fail the is test and are skipped, and no match gives
        /// null. With T as ScriptableObject itself, the first assigned field is returned.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            if (_vegetationLocalizationSetting is T)
                return _vegetationLocalizationSetting as T;
            else if (_trafficSpeedsSetting is T)
                return _trafficSpeedsSetting as T;
            else if (_terrainSetting is T)
                return _terrainSetting as T;
            else if (_spawnPointSetting is T)
                return _spawnPointSetting as T;
            else
                return default (T);
        }
    }
}
