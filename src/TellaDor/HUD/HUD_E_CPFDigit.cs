using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// One box of the ID-number entry, read from the input service and linked to the box on its
    /// right.
    /// </summary>
    public class HUD_E_CPFDigit : MonoBehaviour
    {
        public GameObject rightButton;

        private IInputService _input;

        public void Init(IInputService input)
        {
            _input = input;
        }
    }
}
