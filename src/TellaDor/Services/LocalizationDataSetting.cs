/*
 * Editor-creatable asset mapping each localization to a LocalizationDataModifier. It uses a
 * serializable dictionary whose keys compare by localization, so each method can build a fresh
 * LocalizationDataKey to find the stored entry.
 */
using Assets.tellador.CommonTools.Utils;
using System.Collections.Generic;
using UnityEngine;

using System;

namespace TellaDor.Services
{
    [Serializable]
    [CreateAssetMenu(fileName = "LocalizationDataSetting.asset", menuName = "LocalizationSetting/LocalizationData Setting", order = 2000)]
    public class LocalizationDataSetting : ScriptableObject
    {
        [Serializable]
        public class SerializeDictionaryScenesData: SerializeDictionary<LocalizationDataKey,LocalizationDataModifier> 
        {
            public SerializeDictionaryScenesData() 
                : base (new LocalizationDataKey.EqualityComparer()){}
        }

        [SerializeField] private SerializeDictionaryScenesData _setting = new SerializeDictionaryScenesData();

        /// <summary>
        /// Adds one entry per enum name by casting each index to the enum. This matches
        /// TLocalization, whose values run from 0 to 8 without gaps, giving nine entries.
        /// </summary>
        public LocalizationDataSetting()
        {
            for(int i = 0; i < Enum.GetNames (typeof(LocalizationParams.TLocalization)).Length; i++)
            {
                LocalizationParams.TLocalization localization = (LocalizationParams.TLocalization) i;
                Add (localization);
            }
        }

        public SerializeDictionary<LocalizationDataKey, LocalizationDataModifier> Setting
        {
            get => _setting;
        }


        /// <summary>
        /// Skips localizations that already have an entry, keeping their existing modifier.
        /// </summary>
        public void Add(LocalizationParams.TLocalization localization)
        {
            LocalizationDataKey key = new LocalizationDataKey (localization);
            
            if( !Setting.ContainsKey(key) )
                Setting.Add (key, new LocalizationDataModifier ());
        }

        public void Remove(LocalizationParams.TLocalization localization)
        {
            LocalizationDataKey key = new LocalizationDataKey (localization);

            if (Setting.ContainsKey(key))
                Setting.Remove (key);
        }

        /// <summary>
        /// Returns null when the localization has no entry or its modifier holds no setting of type
        /// T.
        /// </summary>
        public T GetSetting<T>(LocalizationParams.TLocalization localization) where T : ScriptableObject
        {
            LocalizationDataKey key = new LocalizationDataKey (localization);
            LocalizationDataModifier data = null;
            return Setting.TryGetValue(key, out data) ?
                data.GetSetting<T> () :
                default(T);
        }
        
        public LocalizationDataModifier GetDataModifier(LocalizationParams.TLocalization product)
        {
            var key = new LocalizationDataKey(product);
            LocalizationDataModifier data = null;
            // Returns null when the localization has no entry.
            return Setting.TryGetValue(key, out data) ?  data : null;
        }
    }
}
