using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// A tracked VR controller and which of its buttons are pressed.
    /// </summary>
    public class ControllerChecker : MonoBehaviour
    {
        public bool triggerPressed;
        public bool touchpadPressed;
        public bool BorYPressed;
        public bool AorXPressed;
        public bool appmenuPressed;
    }
}
