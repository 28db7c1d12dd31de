/*
 * Plain serializable value holder with no behavior beyond getters and setters; FogSetting stores
 * one of these for each weather and intensity key.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{

    [System.Serializable]
    public class FogModifier
    {
        public float[] DensityGlobalList { get => _densityGlobalList; set => _densityGlobalList = value; }
        public float MultiplierEvent { get => _multiplierEvent; set => _multiplierEvent = value; }
        public float ValueToNotAffect { get => _valueToNotAffect; set => _valueToNotAffect = value; }


        /// <summary>
        /// Range(0,1) on an array field limits each element in the inspector. New instances start
        /// with five entries, but the setter may swap in an array of any length, or null.
        /// </summary>
        [SerializeField]
        [Tooltip("Valores de densidad de niebla")]
        [Range(0, 1)]
        private float [] _densityGlobalList = new float[]{0,0.002f,0,0,0.0003f};
        [SerializeField]
        [Tooltip("Multiplicador de antifog para la niebla evento")]
        private float _multiplierEvent = 1;
        [Tooltip("Minimo valor a partir del cual el antifog no afecta a la niebla")]
        [SerializeField]
        private float _valueToNotAffect = 0.00005f;
    }
}
