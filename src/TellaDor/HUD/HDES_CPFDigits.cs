/*
 * Descriptor for a digit entry form: last digit button, title, accept button, horizontal grid,
 * help group, and the names of the confirm and cancel read events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_CPFDigits : AbstractHComponentDescriptor
    {
        public HUD_E_CPFDigit lastNumberButton;
        public Text formTitle;
        public Selectable acceptButton;
        public HorizontalLayoutGroup grid;
        public GameObject infoHelpGroup;
        public String CPFConfirmReadEventName;
        public String CPFCancelReadEventName;
    }
}
