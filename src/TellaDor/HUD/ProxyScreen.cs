using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A screen of the GUI, registered under its name and shown by the GUI service.
    /// </summary>
    public class ProxyScreen : MonoBehaviour
    {
        public bool Initialized { get; set; }
    }
}
