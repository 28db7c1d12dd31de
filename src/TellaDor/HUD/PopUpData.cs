using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// What a pop-up shows: title, message and how many buttons close it.
    /// </summary>
    public class PopUpData : ScriptableObject, IPopupData
    {
        public string title;
        public string message;
        public int buttons;
        public bool autoClose;
        public float closeAt;
        public bool hideScreenOnShow;
    }
}
