using UnityEngine;

namespace Perception
{
    /// <summary>
    /// What a traffic vehicle perceives around it; restarted whenever the vehicle is enabled again.
    /// </summary>
    public class TrafficPerceptionController : MonoBehaviour
    {
        public void OnEnable()
        {
        }
    }
}
