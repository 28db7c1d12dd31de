/*
 * Editor-created asset holding the FPS thresholds, the per-tier render intervals in seconds, and
 * the speed in km/h at or below which the secondary rearview tiers render. FrameRateService reads
 * these values every frame.
 */
using UnityEngine;

namespace TellaDor.Services.FrameRateService
{
    [CreateAssetMenu(fileName = "FrameRateSetting.asset", menuName = "ScenerySetting/Frame Rate Setting", order = 2000)]
    [System.Serializable]
    public class FrameRateSetting : ScriptableObject
    {
        /// <summary>
        /// FrameRateService compares the current FPS against these with a strict greater-than.
        /// </summary>
        public int HighFrameRate = 45;
        public int MidHighFrameRate = 35;
        public int MidLowFrameRate = 30;
        public int LowFrameRate = 20;
        
        public float HighUpdateInterval = 0.01f;
        public float MidHighUpdateInterval = 0.01f;
        public float MidLowUpdateInterval = 0.01f;
        public float LowUpdateInterval = 0.01f;

        /// <summary>
        /// Compared as speed &lt;= this value, so a speed exactly equal to it still renders the
        /// secondary tiers.
        /// </summary>
        public float SpeedToRenderSecondaryRearviews = 5f;
    }
}
