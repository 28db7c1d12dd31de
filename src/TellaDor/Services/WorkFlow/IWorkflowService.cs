/*
 * Describes the global service that tracks which workflow stage the application is in. It has one
 * event per stage and a setter that changes the current WorkflowStatus.
 */
using System;

namespace TellaDor.Services.WorkFlow
{
    public interface IWorkflowService : IGlobalService
    {
        event Action OnStart;
        event Action OnLogin;
        event Action OnMenu;
        event Action OnLoadSimulation;
        event Action OnSimulation;
        event Action OnExitSimulation;
        event Action OnResults;
        event Action OnEndSimulation;
        WorkflowStatus CurrentFlowStatus { get; }
        void SetFlowStatus(WorkflowStatus flowStatus);
    }
}
