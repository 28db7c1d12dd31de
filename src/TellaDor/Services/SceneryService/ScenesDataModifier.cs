/*
 * Bundles one reference per kind of scenery setting asset (basic, environment, traffic, sky,
 * post-processing, shadow, vegetation, camera, minimap and spawn point) for a single scenery. Each
 * reference has a read-write property, and GetScenerySetting returns the first field whose object
 * is of the requested type. ScenesDataSetting stores one instance per scenery key and forwards its
 * lookups here.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using System;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    public class ScenesDataModifier
    {
        /// <summary>
        /// The fields are serialized so that the references can be assigned in the Inspector and
        /// saved with the owning asset.
        /// </summary>
        [SerializeField]
        private BasicScenerySetting _basicScenerySetting;
        [SerializeField]
        private EnvironmentSetting _envSetting;
        [SerializeField]
        private TrafficSetting _trafficSetting;
        [SerializeField]
        private EnviroSkySetting _enviroSkySettings;
        [SerializeField]
        private PostProcessingSetting _postProcessingSetting;
        [SerializeField]
        private ShadowSetting _shadowSetting;
        [SerializeField]
        private VegetationSetting _vegetationSetting;
        [SerializeField]
        private CameraScenerySetting _cameraScenerySetting;
        [SerializeField]
        private MinimapSetting _minimapSetting;
        [SerializeField]
        private SpawnPointSetting _spawnPointSetting;
        
        
        public BasicScenerySetting BasicScenerySetting
        {
            get => _basicScenerySetting;
            set => _basicScenerySetting = value;
        }
        public EnvironmentSetting EnvSetting
        {
            get => _envSetting;
            set => _envSetting = value;
        }
        public TrafficSetting TrafficSetting
        {
            get => _trafficSetting;
            set => _trafficSetting = value;
        }
        public EnviroSkySetting EnviroSkySettings
        {
            get => _enviroSkySettings;
            set => _enviroSkySettings = value;
        }
        public PostProcessingSetting PostProcessingSetting
        {
            get => _postProcessingSetting;
            set => _postProcessingSetting = value;
        }
        public ShadowSetting ShadowSetting
        {
            get => _shadowSetting;
            set => _shadowSetting = value;
        }
        public VegetationSetting VegetationSetting
        {
            get => _vegetationSetting;
            set => _vegetationSetting = value;
        }
        public CameraScenerySetting CameraScenerySetting
        {
            get => _cameraScenerySetting;
            set => _cameraScenerySetting = value;
        }
        public MinimapSetting MinimapSetting
        {
            get => _minimapSetting;
            set => _minimapSetting = value;
        }
        public SpawnPointSetting SpawnPointSetting
        {
            get => _spawnPointSetting;
            set => _spawnPointSetting = value;
        }
        

        /// <summary>
        /// Checks the fields in a fixed order and returns the first one that is a T. For T =
        /// ScenerySetting this returns the basic setting when it is assigned; otherwise it returns
        /// the next field in order whose type derives from ScenerySetting. An unassigned field
        /// fails the is test and is skipped.
        /// </summary>
        public T GetScenerySetting<T>() where T : ScriptableObject
        {
            if (_basicScenerySetting is T)
                return _basicScenerySetting as T;
            if (_envSetting is T)
                return _envSetting as T;
            if (_enviroSkySettings is T)
                return _enviroSkySettings as T;
            if (_trafficSetting is T)
                return _trafficSetting as T;
            if (_postProcessingSetting is T)
                return _postProcessingSetting as T;   
            if (_shadowSetting is T)
                return _shadowSetting as T;
            if (_vegetationSetting is T)
                return _vegetationSetting as T;
            if (_cameraScenerySetting is T)
                return _cameraScenerySetting as T;
            if (_minimapSetting is T)
                return _minimapSetting as T;    
            if (_spawnPointSetting is T)
                return _spawnPointSetting as T;   
            
            // default(T) is null here because the constraint makes T a class type.
            return default(T);
        }

    }
}
