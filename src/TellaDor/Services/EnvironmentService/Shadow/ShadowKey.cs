/*
 * Dictionary key for shadow presets, identified by one daytime. Its nested comparer treats keys as
 * equal when their daytimes match, so ShadowManager can look up a preset with a freshly built key.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    [Serializable]
    public class ShadowKey
    {
        /// <summary>
        /// Mirrors the daytime's name through ChangeKey. Equality does not use it.
        /// </summary>
        [SerializeField]
        string _id;

        [SerializeField]
        bool _isExpanded;

        /// <summary>
        /// Parameterless constructor, defaulting to DAY.
        /// </summary>
        public ShadowKey()
        {
            _daytime = EnvironmentParams.TDaytime.DAY;
            _id = _daytime.ToString();
        }

        [SerializeField]
        EnvironmentParams.TDaytime _daytime = EnvironmentParams.TDaytime.DAY;

        public ShadowKey(EnvironmentParams.TDaytime daytime)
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

        public class EqualityComparer : IEqualityComparer<ShadowKey>
        {
            /// <summary>
            /// After the reference check, only Daytime counts; Id and IsExpanded do not.
            /// </summary>
            public bool Equals(ShadowKey x, ShadowKey y)
            {
                return x == y || x.Daytime == y.Daytime;
            }
            public int GetHashCode(ShadowKey obj)
            {
                // The daytime's integer value, which matches Equals.
                return (int)obj.Daytime;
            }
        }
    }
}
