/*
 * Turns infraction events into timed HUD messages. When the service allows display, OnInfraction
 * builds a localized message, picks the icon colour from the infraction's category and calls
 * ShowMessage. ShowMessage spawns a prefab panel at the top of a vertical layout and starts a
 * coroutine that keeps it fully visible for 3 seconds, fades it out and destroys it.
 * infractionList tracks live panels oldest first, so the oldest can be retired when too many pile
 * up.
 */
using TellaDor.Services;
using TellaDor.Services.Infraction;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_MessagePanel : AbstractHComponentWithMessagingSupport
    {
        private HDES_IG_MessagePanel messagePanelDescriptor;

        /// <summary>
        /// Kept in order, oldest first; new panels are appended at the end.
        /// </summary>
        List<UnityEngine.Object> infractionList = new List<UnityEngine.Object>();

        [Inject]
        protected IInfractionService infractionService;

        public HCOM_IG_MessagePanel()
        {
            // White stays the icon colour until the first Security or Efficiency infraction
            // changes it.
            iconColor = Color.white;
        }

        public override void ShowComponent(object screenData)
        {

        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            messagePanelDescriptor = (HDES_IG_MessagePanel)descriptor;
            SetInitialValues();
            infractionService.SubscribeAnyInfraction(OnInfraction);
        }

        public override void ShowMessage(IHUDMessage message)
        {
            if (message is InfractionMessageData)
            {
                // When four panels are tracked, the oldest is removed before adding, so at most
                // four are tracked after each add. The removed panel is only deactivated; its
                // coroutine, which runs on this component, still destroys it later.
                if (infractionList.Count > 3)
                {
                    UnityEngine.GameObject oldestPanel = (UnityEngine.GameObject)infractionList[0];
                    infractionList.RemoveAt(0);
                    if (oldestPanel != null)
                        oldestPanel.SetActive(false);
                }

                var messagePanel = HUDTools.AddChild(messagePanelDescriptor.verticalLayout.gameObject, messagePanelDescriptor.messagePanelPrefab);

                HDES_IG_MessagePanelPrefab descriptor = messagePanel.GetComponent<HDES_IG_MessagePanelPrefab>();
                descriptor.message.text = message.message;
                descriptor.icon.color = iconColor;

                messagePanel.GetComponent<CanvasGroup>().alpha = 1f;

                infractionList.Add(messagePanel);

                messagePanel.transform.SetAsFirstSibling();
                // The coroutine is started by name, so the method must keep the name
                // ShowInfractionPanel.
                StartCoroutine("ShowInfractionPanel", messagePanel);
            }
        }

        IEnumerator ShowInfractionPanel(GameObject infraction)
        {
            bool initialTime = true;

            // Alpha drops by deltaTime each frame, so after the 3-second hold a panel fades from 1
            // to 0 in about one second.
            while (infraction != null && infraction.GetComponent<CanvasGroup>().alpha > 0f)
            {
                if (initialTime)
                {
                    yield return new WaitForSeconds(3f);
                    initialTime = false;
                }
                if (infraction != null)
                    infraction.GetComponent<CanvasGroup>().alpha -= 1f * Time.deltaTime;

                yield return null;
            }

            if (infraction != null)
            {
                infractionList.Remove(infraction);
                DestroyImmediate(infraction);
            }

            yield break;
        }

        private void OnDestroy()
        {
            infractionService.UnSubscribeAnyInfraction(OnInfraction);
        }

        void SetInitialValues()
        {
            infractionList.Clear();
            HUDTools.DestroyChildren(messagePanelDescriptor.verticalLayout.gameObject.transform);
        }

        private void OnInfraction(InfractionEventData infraction)
        {
            if (infractionService.GetDisplayInfractions())
            {
                InfractionMessageData data = new InfractionMessageData(Localization.Get(infraction.LocutionKey));
                // Any other category keeps the colour set by the previous infraction.
                if (infraction.Category.Equals(Category.Security))
                    iconColor = HUDDefaultConstants.SecurityColor;
                else if (infraction.Category.Equals(Category.Efficiency))
                    iconColor = HUDDefaultConstants.EfficiencyColor;

                ShowMessage(data);
            }
        }
    }
}
