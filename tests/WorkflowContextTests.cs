// Workflow status events and the run context.
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.WorkFlow;
using Xunit;

public class WorkflowContextTests
{
    [Fact]
    public void FlowStatusRaisesItsOneEventAndLoginClearsBabelVariablesOnly()
    {
        var sim = Simulation.Start();
        var workflow = sim.Resolve<IWorkflowService>();
        var context = sim.Resolve<IContextService>();
        var raised = new List<string>();
        workflow.OnMenu += () => raised.Add("menu");
        workflow.OnResults += () => raised.Add("results");
        // The BABEL signal puts Speed in VariablesToBabel, and logging in must clear it from
        // there.
        context.SetVariableValue("Speed", 42, new BabelSignal("SPEED"));

        // Going to Results and then Login must raise only OnResults, so the menu handler never
        // runs.
        workflow.SetFlowStatus(WorkflowStatus.Results);
        workflow.SetFlowStatus(WorkflowStatus.Login);

        Assert.Equal(new[] { "results" }, raised);
        Assert.Equal(WorkflowStatus.Login, workflow.CurrentFlowStatus);
        // Login must empty the BABEL list while the stored value 42 stays readable.
        Assert.Empty(context.VariablesToBabel);
        Assert.Equal(42, context.GetVariableValue<int>("Speed"));
    }

    [Fact]
    public void ValidatedParametersAreSharedWithTheModifiedOnesAndEmptyOnesAreIgnored()
    {
        var context = Simulation.Start().Resolve<IContextService>();
        int validated = 0;
        context.OnExerciseParametersValidated += () => validated++;

        // An empty dictionary does not count as a validation, yet SPAWN_POINT "1" is already
        // there.
        context.ValidateParameters(new Dictionary<string, string>());
        Assert.Equal("1", context.OriginalExerciseParameteres["SPAWN_POINT"]);
        context.ValidateParameters(new Dictionary<string, string> { ["SCENARIO"] = "City" });
        // The change made through the modified dictionary must show in the original one, which
        // means the two share their values.
        context.ModifiedExerciseParameteres["SCENARIO"] = "Port";

        Assert.Equal(1, validated);
        Assert.Equal("Port", context.OriginalExerciseParameteres["SCENARIO"]);
        // Reading a variable that was never set gives 0.
        Assert.Equal(0, context.GetVariableValue<int>("Unknown"));
        // Clear must empty the original parameters and make them invalid.
        context.Clear();
        Assert.False(context.ExerciseParametersAreValid());
        Assert.Empty(context.OriginalExerciseParameteres);
    }
}
