using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A country's traffic speeds.
    /// </summary>
    [CreateAssetMenu(fileName = "TrafficSpeedsSetting.asset", menuName = "LocalizationSetting/TrafficSpeeds Setting", order = 2000)]
    public class TrafficSpeedsSetting : LocalizationSetting
    {
    }
}
