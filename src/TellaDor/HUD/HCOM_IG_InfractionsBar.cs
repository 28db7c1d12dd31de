/*
 * Shows counts of security and efficiency infractions, each as a row of bar images faded in up to
 * the count plus an "x<count>" label. If the training options turn the counter off, the panel is
 * hidden and nothing subscribes. Otherwise the component subscribes to infraction writes on the
 * data bus and draws the current counts. Each write event asks the infraction service again for
 * the count in that event's category instead of incrementing locally, and OnDestroy unsubscribes.
 */
using System;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Description: Displays the received infractions
    /// Composition: Security and efficiency bars, counters
    /// </summary>
    public class HCOM_IG_InfractionsBar : AbstractHComponent
    {
        private HDES_IG_InfractionsBar infractionBarDescriptor;

        [Inject] protected Services.IDataBusService databus;

        [Inject] private Services.Infraction.IInfractionService infractionService;
        
        [Inject] private Services.TrainingManager.ITrainingManagerGlobalService tmGlobalService;

        public int maxValue = 4;

        public override void ShowComponent(object screenData)
        {
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            infractionBarDescriptor = (HDES_IG_InfractionsBar)descriptor;

            if (!tmGlobalService.GetOptions().ShowInfractionCounter)
            {
                infractionBarDescriptor.InfractionPanel.SetActive(false);
            }
            else
            {
                SubscribeToBus();
                SetInitialValues();
            }
        }

        void SetSecurityErrors(int number)
        {
            for (int i = 0; i < infractionBarDescriptor.infractionBars.Length; ++i)
            {
                // Bars below the count fade to full alpha over 0.4 s and the rest fade out. With 4
                // bars and a count of 2, bars 0 and 1 show and bars 2 and 3 hide. A count above
                // the number of bars lights every bar while the label still shows the full number,
                // for example "x6".
                infractionBarDescriptor.infractionBars[i].CrossFadeAlpha(i < number ? 1 : 0, 0.4f, false);
            }
            infractionBarDescriptor.counterInfraction.text = string.Concat("x",number);
        }

        void SetEfficiencyErrors(int number)
        {
            for (int i = 0; i < infractionBarDescriptor.errorBars.Length; ++i)
            {
                infractionBarDescriptor.errorBars[i].CrossFadeAlpha(i < number ? 1 : 0, 0.4f, false);
            }
            infractionBarDescriptor.counterError.text = string.Concat("x",number);
        }
        
        #region DATABUS

        void SubscribeToBus()
        {
            // Registers on write rather than on change, so every infraction event refreshes the
            // counts even when the same value is written again.
            databus.SubscribeOnWriteValue(Services.DataBusKey.Infraction, SetErrors);
        }

        void UnsubscribeToBus()
        {
            databus.UnsubscribeOnWriteValue(Services.DataBusKey.Infraction, SetErrors);
        }

        void SetInitialValues()
        {
            SetSecurityErrors(infractionService.Count(Services.Infraction.Category.Security));
            SetEfficiencyErrors(infractionService.Count(Services.Infraction.Category.Efficiency));
        }

        void SetErrors(Services.DataBusObject data)
        {
            // The payload is cast to InfractionEventData, so any other value type throws.
            // Categories other than Security and Efficiency are ignored.
            if (data.Id.Equals(Services.DataBusKey.Infraction))
            {
                if (((Services.Infraction.InfractionEventData)data.Value).Category.Equals(Services.Infraction.Category.Security))
                {
                    SetSecurityErrors(infractionService.Count(Services.Infraction.Category.Security));
                }
                else if (((Services.Infraction.InfractionEventData)data.Value).Category.Equals(Services.Infraction.Category.Efficiency))
                {
                    SetEfficiencyErrors(infractionService.Count(Services.Infraction.Category.Efficiency));
                }
            }  
        }

        T GetValue<T>(Services.DataBusKey id, T defaultValue)
        {
            // A present value of another type throws InvalidCastException; only a missing key
            // returns defaultValue.
            if (databus.TryRead(id, out var data)) { return (T)data.Value; }
            return defaultValue;
        }

        private void OnDestroy()
        {
            // Runs whether or not SubscribeToBus was called, including when the counter was turned
            // off.
            UnsubscribeToBus();
        }
        #endregion

    }
}
