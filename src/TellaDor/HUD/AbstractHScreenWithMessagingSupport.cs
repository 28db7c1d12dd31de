/*
 * Extends the base screen so that messages sent to it reach every
 * AbstractHComponentWithMessagingSupport found under it. ShowScreen runs the base component
 * creation first and then collects the messaging components from the children, so components
 * created in that call are included. Each ShowMessage and HideMessage overload forwards the call
 * unchanged to the collected components in list order. Before the first ShowScreen the list is
 * empty, so any message sent then reaches no component.
 */
using System.Collections.Generic;

namespace TellaDor.HUD
{
    public abstract class AbstractHScreenWithMessagingSupport : AbstractHScreen, ICanShowMessages
    {
        protected List<AbstractHComponentWithMessagingSupport> componentsThatCanShowMessages = new List<AbstractHComponentWithMessagingSupport>();

        /// <summary>
        /// Reports no background material name; concrete subclasses still decide whether the
        /// background is shown.
        /// </summary>
        public override string GetMaterialBackgroundName()
        {
            return string.Empty;
        }

        #region AbstractHScreen

        /// <summary>
        /// Components are collected after base.ShowScreen has added them. Each call rebuilds the list,
        /// so a screen shown twice still lists each component once.
        /// </summary>
        public override void ShowScreen(object screenData)
        {
            base.ShowScreen(screenData);
            componentsThatCanShowMessages.Clear();
            var components = transform.GetComponentsInChildren<AbstractHComponentWithMessagingSupport>();
            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] != null)
                {
                    componentsThatCanShowMessages.Add(components[i]);
                }
            }
        }
        #endregion

        #region ICanShowMessages

        public void ShowMessage()
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].ShowMessage();
            }
        }

        public void ShowMessage(string message)
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].ShowMessage(message);
            }
        }

        public void ShowMessage(IHUDMessage message)
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].ShowMessage(message);
            }
        }

        public void HideMessage()
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].HideMessage();
            }
        }

        public void HideMessage(IHUDMessage message)
        {
            for (int i = 0; i < componentsThatCanShowMessages.Count; i++)
            {
                componentsThatCanShowMessages[i].HideMessage(message);
            }
        }
        #endregion
    }
}
