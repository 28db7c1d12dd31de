/*
 * Holds a scenery's vegetation configuration as a Unity asset. It contains storage packages per
 * vegetation type, a table of floats per intensity, and density and draw-distance sets for
 * simulation and VR in normal and low visibility. The constructor seeds the table with zero for
 * each intensity member, and keys compare by intensity through VegetationKey's comparer.
 * GetPersistentVegetationStoragePackage scans the package list for the first entry of the
 * requested type, and UpdateSetting refreshes each package's display name.
 */
using Assets.tellador.CommonTools.Utils;
using AwesomeTechnologies.Vegetation.PersistentStorage;
using TellaDor.Services.EnvironmentService;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "VegetationSetting.asset", menuName = "ScenerySetting/Vegetation Setting", order = 2000)]
    public class VegetationSetting : ScenerySetting
    {
        /// <summary>
        /// Groups three view distances so that each view mode and visibility case below gets its
        /// own set.
        /// </summary>
        [Serializable]
        public struct VegetationDistance
        {
            public float billboardDistance;
            public float treeDistance;
            public float vegetationDistance;
        }

        [Serializable]
        public struct VegetationDensity
        {
            public float plantDensity;
            public float treeDensity;
            public float grassDensity;
        }

        /// <summary>
        /// One storage package per vegetation type; Name mirrors VegetationType after UpdateName.
        /// </summary>
        [System.Serializable]
        public class VegetationPackageSetting
        {
            [ReadOnly]
            public string Name;
            public EnvironmentParams.TVegetation VegetationType;
            public PersistentVegetationStoragePackage PersistentVegetation;
            public void UpdateName()
            {
                Name = VegetationType.ToString();
            }
        }

        /// <summary>
        /// Supplies VegetationKey's comparer so that keys with the same intensity reach the same
        /// table entry.
        /// </summary>
        [Serializable]
        public class SerializeDictionary : SerializeDictionary<VegetationKey, float>
        {
            public SerializeDictionary() : base(new VegetationKey.EqualityComparer())
            {

            }
        }

        [System.Serializable]
        public class VegetationKey
        {
            /// <summary>
            /// Equality and hashing follow Intensity only; Id and IsExpanded are ignored.
            /// </summary>
            public class EqualityComparer : IEqualityComparer<VegetationKey>
            {
                public bool Equals(VegetationKey x, VegetationKey y)
                {
                    return x == y || x.Intensity == y.Intensity;
                }

                public int GetHashCode(VegetationKey obj)
                {
                    return (int)obj.Intensity;
                }
            }

            [SerializeField]
            private string _id;
            [SerializeField]
            private EnvironmentParams.TIntensity _intensity = EnvironmentParams.TIntensity.NONE;
            [SerializeField]
            private bool _isExpanded;

            /// <summary>
            /// Starts at NONE with a matching Id, the same state that ChangeKey(NONE) produces.
            /// </summary>
            public VegetationKey()
            {
                _intensity = EnvironmentParams.TIntensity.NONE;
                _id = _intensity.ToString();
            }

            public VegetationKey(EnvironmentParams.TIntensity intensity)
            {
                ChangeKey(intensity);
            }

            public string Id => _id;
            /// <summary>
            /// The setter changes only _intensity and leaves Id at the old name, whereas ChangeKey
            /// updates both.
            /// </summary>
            public EnvironmentParams.TIntensity Intensity
            {
                get => _intensity;
                set => _intensity = value;
            }

            public bool IsExpanded
            {
                get => _isExpanded;
                set => _isExpanded = value;
            }

            public void ChangeKey(EnvironmentParams.TIntensity value)
            {
                _id = value.ToString();
                _intensity = value;
            }

        }

        [SerializeField]
        private List<VegetationPackageSetting> _vegetationPackageSettings = new List<VegetationPackageSetting>();

        /// <summary>
        /// Hidden from the default Inspector, but the table is still serialized with the asset.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private SerializeDictionary _setting = new SerializeDictionary();
        public SerializeDictionary<VegetationKey, float> Setting => _setting;

        public VegetationDensity simulationDensity;
        public VegetationDensity vrDensity;
        public float extraDistanceForFullBeamLights;
        public VegetationDistance simulationDistance;
        public VegetationDistance vrDistance;
        public VegetationDistance simulationLowVisibilityDistance;
        public VegetationDistance vrLowVisibilityDistance;

        public VegetationSetting()
        {
            // Casts each index from 0 to the member count minus 1 to TIntensity and adds it with
            // value 0. For members numbered 0, 1 and 2 that gives three entries, and an existing
            // key is left untouched.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TIntensity)).Length; i++)
            {
                var intensity = (EnvironmentParams.TIntensity)i;
                VegetationKey dataKey = new VegetationKey(intensity);
                if (!Setting.ContainsKey(dataKey))
                {
                    Setting.Add(dataKey, 0);
                }
            }
        }

        #region PUBLIC_METHODS

        public void UpdateSetting()
        {
            foreach (var setting in _vegetationPackageSettings)
            {
                setting.UpdateName();
            }
        }

        /// <summary>
        /// Returns the package of the first entry whose type matches, or null when no entry
        /// matches.
        /// </summary>
        public PersistentVegetationStoragePackage GetPersistentVegetationStoragePackage(EnvironmentParams.TVegetation vegetationType)
        {
            foreach (var setting in _vegetationPackageSettings)
            {
                if (setting.VegetationType == vegetationType)
                {
                    return setting.PersistentVegetation;
                }
            }
            return null;
        }

        #endregion
    }
}
