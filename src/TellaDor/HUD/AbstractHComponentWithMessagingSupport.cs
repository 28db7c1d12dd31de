using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A component that the screen passes HUD messages to; each message call does nothing unless
    /// the component overrides it.
    /// </summary>
    public abstract class AbstractHComponentWithMessagingSupport : AbstractHComponent, ICanShowMessages
    {
        protected Color iconColor;

        public virtual void ShowMessage()
        {
        }

        public virtual void ShowMessage(string message)
        {
        }

        public virtual void ShowMessage(IHUDMessage message)
        {
        }

        public virtual void HideMessage()
        {
        }

        public virtual void HideMessage(IHUDMessage message)
        {
        }
    }
}
