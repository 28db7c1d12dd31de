using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A country's traffic speeds.
    /// </summary>
    [CreateAssetMenu(fileName = "TrafficSpeedsSetting.asset", menuName = "LocalizationSetting/TrafficSpeeds Setting", order = 2000)]
    public class TrafficSpeedsSetting : LocalizationSetting
    {
        /// <summary>
        /// A lane speed limit (id, the limit the network was drawn with) and the country's limit.
        /// </summary>
        [System.Serializable]
        public class Speed
        {
            public int id;
            public int speed;
        }

        public System.Collections.Generic.List<Speed> speeds = new System.Collections.Generic.List<Speed>();
    }
}
