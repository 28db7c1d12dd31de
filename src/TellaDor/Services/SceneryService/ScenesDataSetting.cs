/*
 * Unity asset that maps each scenery value to a ScenesDataModifier through a serializable
 * dictionary keyed by ScenesDataKey. The constructor adds one empty entry per scenery enum member.
 * Add and Remove keep at most one entry per scenery, and GetSetting parses a scenery name and
 * returns that scenery's setting of the requested type.
 */
using System;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using Assets.tellador.CommonTools.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "ScenesDataSetting.asset", menuName= "ScenesData Setting", order= 2000)]
    public class ScenesDataSetting : ScriptableObject
    {
        [Serializable]
        public class SerializeDictionaryScenesData : SerializeDictionary<ScenesDataKey, ScenesDataModifier>
        {
            /// <summary>
            /// Passing ScenesDataKey's comparer makes keys match by scenery value rather than by
            /// reference, so a freshly built key finds an existing entry.
            /// </summary>
            public SerializeDictionaryScenesData()  : base(new ScenesDataKey.EqualityComparer())
            {
                
            }
        }
        
        [SerializeField]
        private SerializeDictionaryScenesData _setting = new SerializeDictionaryScenesData();
        
        public SerializeDictionary<ScenesDataKey, ScenesDataModifier> Setting => _setting;

        public ScenesDataSetting()
        {
            // Each index i is cast directly to TScenery, so members numbered 0, 1 and 2 give three
            // keys; Add skips any key that is already present.
            for (int i = 0; i < Enum.GetNames(typeof(SceneryParams.TScenery)).Length; i++)
            {
                var scenery = (SceneryParams.TScenery)i;
                Add(scenery);
            }
        }

        public void Add(SceneryParams.TScenery scenery)
        {
            ScenesDataKey dataKey = new ScenesDataKey(scenery);
            if (!Setting.ContainsKey(dataKey))
                Setting.Add(dataKey, new ScenesDataModifier());
        }

        public void Remove(SceneryParams.TScenery scenery)
        {
            ScenesDataKey dataKey = new ScenesDataKey(scenery);
            if (Setting.ContainsKey(dataKey))
                Setting.Remove(dataKey);
        }
        
        public T GetSetting<T>(string scenery) where T : ScriptableObject
        {
            // Enum.Parse is case-sensitive and throws for a name that is not a TScenery member;
            // the result is null when the scenery has no entry or its modifier holds no T.
            ScenesDataKey dataKey = new ScenesDataKey((SceneryParams.TScenery)Enum.Parse(typeof(SceneryParams.TScenery), scenery));
            
            if (Setting.TryGetValue(dataKey, out var modifier))
            {
                return  modifier.GetScenerySetting<T>();
            }

            return default(T);
        }        
    }
}
