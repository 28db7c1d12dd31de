/*
 * Asset that stores post-processing profile prefabs: either one shared profile, or one
 * PostProcessingModifier per daytime, as chosen by PostProcessingBy. Its constructor seeds an
 * empty entry for each daytime so that every daytime has a slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.tellador.CommonTools.Utils;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    [Serializable]
    [CreateAssetMenu(fileName = "PostProcessingSetting.asset", menuName = "ScenerySetting/PostProcessing Setting", order = 2000)]
    public class PostProcessingSetting : TellaDor.Services.SceneryService.ScenerySetting
    {
        public enum PostProcessingType
        {
            COMMON,
            DAYTIME
        }

        /// <summary>
        /// Used only when PostProcessingBy is COMMON.
        /// </summary>
        [SerializeField] GameObject _commonPostProcessingProfile;
        [SerializeField]
        private SerializeDictionaryPostProcessing _setting = new SerializeDictionaryPostProcessing();
        /// <summary>
        /// Defaults to DAYTIME, which uses the per-daytime dictionary.
        /// </summary>
        [SerializeField] public PostProcessingType PostProcessingBy = PostProcessingType.DAYTIME;

        public PostProcessingSetting()
        {
            // Casts each index from zero up to the name count to a daytime; for example, three
            // names give the values 0, 1 and 2.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TDaytime)).Length; i++)
            {
                EnvironmentParams.TDaytime daytime = (EnvironmentParams.TDaytime)i;
                PostProcessingKey key = new PostProcessingKey(daytime);

                // The comparer matches on daytime, so an existing entry for the same daytime is
                // kept.
                if (!Setting.ContainsKey(key))
                {
                    Setting.Add(key, new PostProcessingModifier());
                }
            }
        }

        public SerializeDictionary<PostProcessingKey, PostProcessingModifier> Setting {
            get { return _setting; }
        }

        public GameObject CommonPostProcessingProfile
        {
            get { return _commonPostProcessingProfile; }
            set { _commonPostProcessingProfile = value; }
        }

        /// <summary>
        /// Concrete subclass that passes the daytime-only key comparer to the base dictionary.
        /// </summary>
        [Serializable]
        public class SerializeDictionaryPostProcessing : SerializeDictionary<PostProcessingKey, PostProcessingModifier>
        {
            public SerializeDictionaryPostProcessing() : base(new PostProcessingKey.EqualityComparer())
            {
            }
        }
    }
}
