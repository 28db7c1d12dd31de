/*
 * Descriptor for a login form: CIP input field, user text, accept button, help group, format error
 * text and the accept event name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_CIPLogin : AbstractHComponentDescriptor
    {
        public InputField CIPInputField;
        public Text UserText;
        public Selectable AcceptButton;
        public GameObject InfoHelpGroup;
        public string FsmAcceptEvent;
        public Text IncorrectCIPFormat;
    }
}
