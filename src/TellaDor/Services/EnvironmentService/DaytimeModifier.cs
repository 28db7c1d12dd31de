/*
 * Stores, as a ScriptableObject asset, one chosen daytime plus a dictionary with one Sets entry
 * per daytime value. Each entry holds an hour, an artificial-light level limited to 0..1 and an
 * integer degree variation. The constructor tags the asset with the DAYTIME modifier type. When
 * the dictionary is still empty, it also seeds a fresh Sets for every enum member. The Daytime
 * property only records which entry applies; nothing in this class reads the dictionary by that
 * key.
 */
using Assets.tellador.CommonTools.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    [CreateAssetMenu(fileName = "DaytimeModifier.asset", menuName = "Daytime Modifier", order = 2000)]
    public class DaytimeModifier : ModifierEnvironment
    {
        /// <summary>
        /// The field initializer has already created _dictionary when this body runs, so Any()
        /// never sees null. Keys are built by casting each index 0..n-1 to TDaytime, so a
        /// four-member enum yields keys 0, 1, 2 and 3, each with a default Sets.
        /// </summary>
        private DaytimeModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.DAYTIME;
            if (!_dictionary.Any())
            {
                EnvironmentParams.TDaytime[] daytimes = (EnvironmentParams.TDaytime[])Enum.GetValues(typeof(EnvironmentParams.TDaytime));
                for (int i = 0; i < daytimes.Length; i++)
                {
                    _dictionary.Add((EnvironmentParams.TDaytime)i, new Sets());
                }
            }
        }

        public EnvironmentParams.TDaytime Daytime
        {
            get => _daytime;
            set => _daytime = value;
        }

        public override EnvironmentParams.TModifiers ModifierType => _modifierType;

        public SerializeDictionary<EnvironmentParams.TDaytime, Sets> Dictionary => _dictionary;

        [Serializable]
        public class Sets
        {
            [SerializeField]
            [Tooltip("Momento del dia del preset de environment")]
            private float _daytimeHour;
            [Range(0f, 1f)]
            [Tooltip("Activa la propiedad de los shaders de autoiluminado")]
            [SerializeField]
            private float _artificialLight;
            [Tooltip("Variación de grados dependiendo del momento del día con respecto al clima")]
            [SerializeField]
            private int _variationDegrees;

            public float DaytimeHour
            {
                get => _daytimeHour;
                set => _daytimeHour = value;
            }

            public float ArtificialLight
            {
                get => _artificialLight;
                set => _artificialLight = value;
            }

            public int VariationDegrees
            {
                get => _variationDegrees;
                set => _variationDegrees = value;
            }
        }

        [Serializable]
        public class SerializeDictionaryDaytime : SerializeDictionary<EnvironmentParams.TDaytime, Sets>
        {
        }

        [SerializeField]
        private EnvironmentParams.TDaytime _daytime;
        [SerializeField]
        private SerializeDictionaryDaytime _dictionary = new SerializeDictionaryDaytime();
    }
}
