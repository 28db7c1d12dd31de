/*
 * Dictionary key for post-processing presets, identified by one daytime value. Its nested comparer
 * treats two keys as equal whenever their daytimes match, so a lookup with a freshly built key
 * finds the stored entry.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    [Serializable]
    public class PostProcessingKey
    {
        /// <summary>
        /// Display string kept equal to the daytime's name; for example, DAY gives "DAY". Equality
        /// ignores it.
        /// </summary>
        [SerializeField]
        string _id;

        /// <summary>
        /// Stored flag with no effect on equality or hashing.
        /// </summary>
        [SerializeField]
        bool _isExpanded;

        /// <summary>
        /// Parameterless constructor, defaulting to DAY.
        /// </summary>
        public PostProcessingKey()
        {
            _daytime = EnvironmentParams.TDaytime.DAY;
            _id = _daytime.ToString();
        }

        [SerializeField]
        EnvironmentParams.TDaytime _daytime = EnvironmentParams.TDaytime.DAY;

        public PostProcessingKey(EnvironmentParams.TDaytime daytime)
        {
            ChangeKey(daytime);
        }

        public string Id
        {
            get { return _id; }
        }

        public EnvironmentParams.TDaytime Daytime
        {
            get { return _daytime; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        public void ChangeKey(EnvironmentParams.TDaytime value)
        {
            _id = value.ToString();
            _daytime = value;
        }

        public class EqualityComparer : IEqualityComparer<PostProcessingKey>
        {
            /// <summary>
            /// After the reference check, only Daytime counts, so Id and IsExpanded never affect
            /// lookups.
            /// </summary>
            public bool Equals(PostProcessingKey x, PostProcessingKey y)
            {
                return x == y || x.Daytime == y.Daytime;
            }
            public int GetHashCode(PostProcessingKey obj)
            {
                // Uses the enum's integer value, which stays consistent with Equals.
                return (int)obj.Daytime;
            }
        }
    }
}
