/*
 * Asset that stores one ShadowValue preset per daytime plus the tunnel distance value. Its
 * constructor seeds an empty preset for every daytime, and ShadowManager reads both parts when
 * applying a daytime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.tellador.CommonTools.Utils;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    [Serializable]
    [CreateAssetMenu(fileName = "ShadowSetting.asset", menuName = "ScenerySetting/Shadow Setting", order = 2000)]
    public class ShadowSetting : TellaDor.Services.SceneryService.ScenerySetting
    {
        /// <summary>
        /// Added to a preset's shadow distance while tunnel mode is on.
        /// </summary>
        [SerializeField] private float _tunnelDistanceMultiplier;

        [SerializeField]
        private SerializeDictionaryShadow _setting = new SerializeDictionaryShadow();
  
        public ShadowSetting()
        {
            // Each index is cast to a daytime; for example, four names yield the values 0 to 3.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TDaytime)).Length; i++)
            {
                EnvironmentParams.TDaytime daytime = (EnvironmentParams.TDaytime)i;
                ShadowKey key = new ShadowKey(daytime);

                // The comparer matches on daytime, so existing entries are kept.
                if (!Setting.ContainsKey(key))
                    Setting.Add(key, new ShadowValue());
            }
        }

        public SerializeDictionary<ShadowKey, ShadowValue> Setting {
            get { return _setting; }
        }

        public float TunnelDistanceMultiplier
        {
            get { return _tunnelDistanceMultiplier; }
            set { _tunnelDistanceMultiplier = value; }
        }

        /// <summary>
        /// Passes the daytime-only comparer to the base dictionary.
        /// </summary>
        [Serializable]
        public class SerializeDictionaryShadow : SerializeDictionary<ShadowKey, ShadowValue>
        {
            public SerializeDictionaryShadow() : base(new ShadowKey.EqualityComparer())
            {
            }
        }
    }
}
