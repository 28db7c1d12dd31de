/*
 * Tracks the application's current workflow stage and announces changes. SetFlowStatus stores the
 * new status, then raises the event matching it. GlobalInitialization only marks the service
 * ready.
 */
using System;
using TellaDor;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.WorkFlow
{
    public class WorkflowService : IWorkflowService
    {
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; } = false;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action OnStart;
        public event Action OnLogin;
        public event Action OnMenu;
        public event Action OnLoadSimulation;
        public event Action OnSimulation;
        public event Action OnExitSimulation;
        public event Action OnResults;
        public event Action OnEndSimulation;
        private WorkflowStatus _workflowStatus;
        public WorkflowStatus CurrentFlowStatus => _workflowStatus;



        public void GlobalInitialization()
        {
            // Ready at once; no setup is needed.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void SetFlowStatus(WorkflowStatus flowStatus)
        {
            // Stored before the event is raised, so handlers that read CurrentFlowStatus see the
            // new stage.
            _workflowStatus = flowStatus;

            // Statuses not listed, including any start status, only store the value; OnStart is
            // never raised here.
            switch (flowStatus)
            {
                case WorkflowStatus.Login:
                    // Each event fires only when ObjectUtil.IsNotNull accepts its delegate.
                    if (ObjectUtil.IsNotNull(OnLogin)) OnLogin();
                    break;

                case WorkflowStatus.Menu:
                    if (ObjectUtil.IsNotNull(OnMenu)) OnMenu();
                    break;

                case WorkflowStatus.LoadSimulation:
                    if (ObjectUtil.IsNotNull(OnLoadSimulation)) OnLoadSimulation();
                    break;

                case WorkflowStatus.Simulation:
                    if (ObjectUtil.IsNotNull(OnSimulation)) OnSimulation();
                    break;

                case WorkflowStatus.ExitSimulation:
                    if (ObjectUtil.IsNotNull(OnExitSimulation)) OnExitSimulation();
                    break;

                case WorkflowStatus.Results:
                    if (ObjectUtil.IsNotNull(OnResults)) OnResults();
                    break;

                case WorkflowStatus.End:
                    if (ObjectUtil.IsNotNull(OnEndSimulation)) OnEndSimulation();
                    break;
            }
        }
    }
}
