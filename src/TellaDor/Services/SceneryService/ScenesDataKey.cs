/*
 * Serializable dictionary key for per-scenery data that holds a TScenery value, its name as the Id
 * string and an editor expansion flag. The nested comparer treats two keys as equal when their
 * scenery values match and hashes by the enum value. ScenesDataSetting uses this comparer for its
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace TellaDor.Services.SceneryService
{
    [Serializable]
    public class ScenesDataKey
    {
        public class EqualityComparer : IEqualityComparer<ScenesDataKey>
        {
            public bool Equals(ScenesDataKey x, ScenesDataKey y)
            {
                return x == y || x.Scenery == y.Scenery;
            }

            public int GetHashCode(ScenesDataKey obj)
            {
                return (int)obj.Scenery;
            }
        }

        [SerializeField]
        private string _id;
        [SerializeField]
        private SceneryParams.TScenery _scenery;
        [SerializeField]
        private bool _isExpanded;

        public SceneryParams.TScenery Scenery => _scenery;
        public string Id => _id;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => _isExpanded = value;
        }

        
        public ScenesDataKey()
        {
            ChangeKey(SceneryParams.TScenery.DEFAULT);
        }
        
        public ScenesDataKey(SceneryParams.TScenery scenery)
        {
            ChangeKey(scenery);
        }
        /// <summary>
        /// Keeps _id in step with _scenery, so DEFAULT gives the Id "DEFAULT". Changing the scenery
        /// of a key that is already stored in a dictionary also changes its hash.
        /// </summary>
        public void ChangeKey(SceneryParams.TScenery scenery)
        {
            _id = String.Format("{0}", scenery);
            _scenery = scenery;
        }
    }
}
