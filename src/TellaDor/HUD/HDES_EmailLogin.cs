/*
 * Descriptor for an email login form: input field, user text, accept button, help group, format
 * error text and the accept event name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EmailLogin : AbstractHComponentDescriptor
    {
        public InputField EmailInputField;
        public Text UserText;
        public Selectable AcceptButton;
        public GameObject InfoHelpGroup;
        public Text IncorrectEmailFormat;
        public string FsmAcceptEvent;
    }
}
