/*
 * A dialog button that, on click or submit, passes its DIALOG_SIGNAL name to an optional callback
 * and to the GUI service, then closes the last popup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDialogButton : HButton
    {
        [SerializeField]
        private DIALOG_SIGNAL dialogSignal;
        public DIALOG_SIGNAL DialogSignal
        {
            get { return dialogSignal; }
            set { dialogSignal = value; }
        }

        public Func<string, bool> signalCallback;
        [Inject]
        protected void Initialize()
        {
            // Runs after injection; the title's text serves as the localization key and is
            // replaced by its translation.
            ButtonTitle.text = _localization.Get(ButtonTitle.text);
        }
        public override void ProcessOnClick()
        {
            // Without a callback the signal is always evaluated; a callback returning false skips
            // evaluation, but the popup is still closed below.
            bool close = true;
            if (signalCallback != null)
                close = signalCallback(dialogSignal.ToString());
            if (_guiService != null && close) 
            {
                _guiService.EvaluatePopupSignal(dialogSignal.ToString());
            }
            _guiService.CloseLastPopup();
        }

        public override void ProcessOnSelect()
        {            
            base.ProcessOnSelect();
            Button button = GetComponent<Button>();
            button.Select();

        }

        public override void ApplyData(object data)
        {
        }

        public override void RefreshData(object data)
        {
        }
    }
}
