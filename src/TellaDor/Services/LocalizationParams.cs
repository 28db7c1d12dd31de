using UnityEngine;

namespace TellaDor.Services
{
    public class LocalizationParams
    {
        /// <summary>
        /// The int values are used as hash codes and looped over 0..N-1, so new entries must keep
        /// the numbering contiguous.
        /// </summary>
        public enum TLocalization : int {DEFAULT = 0,
            BR        = 1, //BRAZIL
            CL        = 2, //CHILE
            ES        = 3, //SPAIN
            MX        = 4, //MEXICO
            BH        = 5, //BAHRAIN
            FR        = 6, //FRANCE
            DO        = 7, //REPUBLICA DOMINICANA
            NZ        = 8, //NEW ZELAND
        }
    }
}
