using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the popup prefabs: shown with their data and the callback that hears the signal
    /// of the button pressed.
    /// </summary>
    public abstract class COM_Popup : MonoBehaviour
    {
        [Inject]
        protected IGUIService _guiService;

        protected IPopupData data;
        protected Func<string, bool> callback;

        public virtual void Show(IPopupData data)
        {
            this.data = data;
        }

        public virtual void Show(IPopupData data, Func<string, bool> callback)
        {
            this.data = data;
            this.callback = callback;
        }
    }
}
