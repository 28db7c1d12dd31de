/*
 * Lists the workflow stages, from login through the simulation to the end.
 */
namespace TellaDor.Services.WorkFlow
{
    public enum WorkflowStatus
    {
        Login,
        Menu,
        LoadSimulation,
        Simulation,
        ExitSimulation,
        Results,
        End
    }
}
