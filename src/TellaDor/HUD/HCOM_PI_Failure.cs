/*
 * Presents the vehicle's breakdowns as selectable entries on the instructor panel. At
 * initialization it registers network handlers for REPAIR_FAILURES, which clears all entries, and
 * REPAIR_FAILURE, which clears one by id, and hides entries the vehicle does not list. When shown,
 * it subscribes to clicks on active entries and on the restore button, and to network errors. A
 * breakdown click highlights the entry and disables its HCOM_PI_Value until a repair or restore
 * re-enables it. The restore button clears all entries. A stack of recent clicks lets a BREAKDOWN
 * network error undo the latest one. OnDisable reverses the subscriptions and registrations.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine.UI;
using Zenject;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Breakdown = VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class HCOM_PI_Failure : InstructorHComponent
    {
        #region Services and Factories

        [Inject] private INetworkMessageService networkMessageService;

        [Inject] private IVehicleService vehicleService;

        #endregion

        private HDES_PI_Failure failureDescriptor;

        /// <summary>
        /// Handles from InitializeComponent, kept so OnDisable can unregister both handlers.
        /// </summary>
        private NetworkMessageID networkMessageId, networkMessageRepairFailureId;
        
        /// <summary>
        /// Never exceeds two entries: OnClickPIButton clears it when it already holds two. For
        /// example, clicks A, B, C leave [A], then [A, B], then [C].
        /// </summary>
        private Stack<Selectable> selectables = new Stack<Selectable>();

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            failureDescriptor = (HDES_PI_Failure) descriptor;
            
            networkMessageId =
                networkMessageService.RegisterClientMessageHandler<EmptyNetMessage>(NetMessageType.REPAIR_FAILURES,
                    OnRepairFailures);
            
            networkMessageRepairFailureId =
                networkMessageService.RegisterClientMessageHandler<IntNetMessage>(NetMessageType.REPAIR_FAILURE,
                    OnRepairFailureId);
            
            CheckItemsAvailability();
        }

        /// <summary>
        /// Entries whose parent is hidden here fail IsActive, so every later FindAll over active
        /// entries skips them.
        /// </summary>
        private void CheckItemsAvailability()
        {
            foreach (var breakdownSelectable in failureDescriptor.BreakdownSelectables)
            {
                if(!vehicleService.RemoteMotorVehicle.VehicleBreakdownsList.Contains(breakdownSelectable.id))
                    breakdownSelectable.component.transform.parent.gameObject.SetActive(false);
            }
        }

        private void OnRepairFailureId(BaseNetMessage message)
        {
            // The pattern match rejects other message types; the int is cast straight to
            // Breakdown.Id, e.g. value 3 becomes (Breakdown.Id)3.
            if (message is IntNetMessage intMessage && ObjectUtil.IsNotNull(intMessage) &&
                ObjectUtil.IsNotNull(intMessage.value))
                OnVehicleRepair((Breakdown.Id) intMessage.value);
        }

        private void OnRepairFailures(BaseNetMessage message)
        {
            RestoreAllFailure();
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            foreach (var breakdownSelectable in failureDescriptor.BreakdownSelectables
                .FindAll(b => b.component.IsActive()))
            {
                breakdownSelectable.component.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            }

            failureDescriptor.restoreButton.component.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;

            networkMessageService.onNetError += OnNetError;
        }

        private void OnNetError(NetError error)
        {
            // Only BREAKDOWN errors with at least one recorded click undo anything; each error
            // pops one entry.
            if (error == NetError.BREAKDOWN && selectables.Count > 0)
            {
                RestorePreviousState();
            }     
        }

        /// <summary>
        /// If the popped click was the restore button, no entry matches and nothing changes.
        /// </summary>
        private void RestorePreviousState()
        {
            var lastSelectable = selectables.Pop();

            foreach (var breakdownSelectable in failureDescriptor.BreakdownSelectables
                .FindAll(b => b.component.IsActive()))
            {
                if (lastSelectable == breakdownSelectable.component)
                {
                    ToggleVisualActivation(breakdownSelectable.component, false);
                    breakdownSelectable.component.GetComponent<HCOM_PI_Value>().enabled = true;
                }
            }
        }

        private void OnClickPIButton(Selectable selectable)
        {
            if (selectable != null)
            {
                // Clearing before the push keeps the stack at one or two entries.
                if (selectables.Count > 1)
                    selectables.Clear();

                // Every non-null click is recorded, including the restore button.
                selectables.Push(selectable);

                if (selectable == failureDescriptor.restoreButton.component)
                {
                    RestoreAllFailure();
                }
                else
                {
                    foreach (var breakdownSelectable in failureDescriptor.BreakdownSelectables
                        .FindAll(b => b.component.IsActive()))
                    {
                        if (selectable == breakdownSelectable.component)
                        {
                            ToggleVisualActivation(breakdownSelectable.component, true);
                            breakdownSelectable.component.GetComponent<HCOM_PI_Value>().enabled = false;
                            // Stops at the first active entry that matches.
                            break;
                        }
                    }
                }
            }
        }
        
        private void RestoreAllFailure()
        {
            foreach (var breakdownSelectable in failureDescriptor.BreakdownSelectables
                .FindAll(b => b.component.IsActive()))
            {
                ToggleVisualActivation(breakdownSelectable.component, false);
                breakdownSelectable.component.GetComponent<HCOM_PI_Value>().enabled = true;
            }
        }

        private void OnVehicleRepair(Breakdown.Id breakdownId)
        {
            // Takes the first active entry with the repaired id; List.Find yields null when none
            // matches, which the check below handles.
            var breakdownSelectable = failureDescriptor.BreakdownSelectables.Find(b => b.id == breakdownId && b.component.IsActive());
            
            if (ObjectUtil.IsNotNull(breakdownSelectable))
            {
                ToggleVisualActivation(breakdownSelectable.component, false);
                breakdownSelectable.component.GetComponent<HCOM_PI_Value>().enabled = true;
            }
        }

        /// <summary>
        /// Undoes the ShowComponent subscriptions and the InitializeComponent registrations.
        /// </summary>
        private void OnDisable()
        {
            foreach (var breakdownSelectable in failureDescriptor.BreakdownSelectables
                .FindAll(b => b.component.IsActive()))
            {
                breakdownSelectable.component.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            }

            failureDescriptor.restoreButton.component.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;

            networkMessageService.onNetError -= OnNetError;

            networkMessageService.UnRegisterClientMessageHandler(networkMessageId);
            
            networkMessageService.UnRegisterClientMessageHandler(networkMessageRepairFailureId);
        }
    }
}
