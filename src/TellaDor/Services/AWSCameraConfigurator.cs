using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The camera configuration tool on the camera service prefab: each request opens it, or closes
    /// it when open.
    /// </summary>
    public class AWSCameraConfigurator : MonoBehaviour
    {
        public void Activate()
        {
            enabled = !enabled;
            Debug.Log("AWSCameraConfigurator " + (enabled ? "opened" : "closed"));
        }
    }
}
