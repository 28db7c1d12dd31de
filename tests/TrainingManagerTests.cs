// Training manager: the exercise scene's mediator, as the start binds it for an exercise with a training manager exercise, and the exercise's start and end.
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.TrainingManager;
using Xunit;
using Zenject;

/// <summary>
/// Starts simulations with a configured exercise and checks the training manager scene service: its
/// binding, the exercise's start and end, its smart objects and its report variables. StartExercise
/// can stop auto start by clearing ExerciseType through the extra bindings hook, and always clears
/// the hook afterwards. A static check on the exercise configuration decides whether the service is
/// bound at all.
/// </summary>
public class TrainingManagerTests
{
    private static Simulation StartExercise(string exercise, bool autoStart = true)
    {
        // The hook runs while the scene's bindings are installed, before the exercise would start.
        if (!autoStart) SceneContext.ExtraBindingsInstallMethod = container => container.Resolve<IContextService>().SetVariableValue("ExerciseType", false);
        try
        {
            return Simulation.Start(("Configuration_Exercise", exercise));
        }
        finally
        {
            // The hook is static, so it is cleared even when the start throws, keeping it out of
            // later tests.
            SceneContext.ExtraBindingsInstallMethod = null;
        }
    }

    [Fact]
    public void AnExerciseWithATrainingManagerExerciseStartsOnceLoadedAndResetsTheQuizOutputsAtItsEnd()
    {
        var sim = StartExercise("ConeSlalom");
        var service = sim.Resolve<TrainingManagerSceneService>();
        Assert.True(service.IsServiceReady);
        Assert.Same(service, sim.Resolve<ITrainingManagerSceneService>());
        Assert.True(service.SmartExercise.ExerciseUpdateExecute);
        Assert.False(sim.Resolve<IInfractionService>().GetDisplayInfractions());
        // The start's log line sums up the state: running, infraction popups off, and the goal
        // with its repetitions.
        Assert.Contains("Training manager exercise started: running, infraction popups off, goals reach_finish x1", sim.Log);

        bool ended = false;
        service.OnExerciseEnded += () => ended = true;
        service.EndExercise();
        Assert.True(ended);

        // With no Babel board both quiz outputs are logged as not written, and the virtual
        // machine's finished flag is set.
        service.OnExerciseEndInScene();
        Assert.Equal(new[] { "Output [SetQuizMode] = 0 not written: no Babel board", "Output [SetQuizTime] = 0 not written: no Babel board" }, sim.Log.Where(l => l.StartsWith("Output")));
        Assert.True(MojoSharp.Machine.VirtualMachine.exerciseFinished);
        Assert.False(service.SmartExercise.ExerciseUpdateExecute);
        // The flag is static, so it is reset for the tests that follow.
        MojoSharp.Machine.VirtualMachine.exerciseFinished = false;
    }

    [Fact]
    public void TheExercisesItemsArePlacedInTheSceneAsSmartObjects()
    {
        var sim = StartExercise("ConeSlalom");
        var finish = Assert.Single(sim.Resolve<TrainingManagerSceneService>().MojoManager.Context.SmartObjects);
        Assert.IsType<MojoSharp.SmartObjects.SmartTrigger>(finish);
        // The single item, Finish, is placed at z 120 with its size as the local scale.
        Assert.Equal(("Finish", new UnityEngine.Vector3(0, 0, 120), new UnityEngine.Vector3(4, 2, 4)), (finish.name, finish.transform.position, finish.transform.localScale));
        Assert.True(finish.GetComponent<UnityEngine.Collider>().isTrigger && finish.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AnExerciseWhoseTrainingManagerPartOnlyPricesFaultsIsNoTrainingManagerExercise()
    {
        var template = new TellaDor.Configuration.ExerciseTemplate();
        // License points and an infraction alone do not count; one user route point does.
        template.TrainingManagerExercise.TotalLicensePoints = 12;
        template.TrainingManagerExercise.AddInfraction(new TrainingManager.TMInfraction("5", 3));
        Assert.False(StartTrainingManager.HasTrainingManagerExercise(new TellaDor.Configuration.ExerciseConfiguration(template)));
        template.TrainingManagerExercise.Routes.UserVehicle.Points.Add(new RouteCreator.RoutePoint());
        Assert.True(StartTrainingManager.HasTrainingManagerExercise(new TellaDor.Configuration.ExerciseConfiguration(template)));

        // Without an exercise the service is not bound.
        Assert.False(Simulation.Start().Container.HasBinding<ITrainingManagerSceneService>());
    }

    [Fact]
    public void AnExerciseThatIsNotAutoStartedWaitsAndItsReportVariablesAreKeptByKey()
    {
        var sim = StartExercise("ConeSlalom", autoStart: false);
        var service = sim.Resolve<TrainingManagerSceneService>();
        Assert.False(service.SmartExercise.ExerciseUpdateExecute);
        // The probe step is never created, so looking it up gives null.
        Assert.Null(service.GetStep<BaseTrainingManagerStepProbe>());

        service.SetReportVariable("laps", "3");
        Assert.Equal("3", service.GetReportVariable("laps"));
        service.RemoveReportVariable("laps");
        // After removal the getter returns an empty string and logs that it could not get the
        // value.
        Assert.Equal(string.Empty, service.GetReportVariable("laps"));
        Assert.Contains(sim.Log, l => l == "Could not get the value for variable 'laps'. Returning 0.");
        // Removing a key that is gone logs a failure instead of throwing.
        service.RemoveReportVariable("laps");
        Assert.Contains(sim.Log, l => l == "Could not remove variable 'laps'");
    }

    /// <summary>A step the game does not hold, so the step manager never creates it.</summary>
    private class BaseTrainingManagerStepProbe : BaseTrainingManagerStep
    {
        /// <summary>
        /// Asks to be added for any exercise, so its absence shows the step manager creates only
        /// the steps it holds.
        /// </summary>
        public override bool ShouldAddStep(TellaDor.Configuration.IExerciseConfiguration exerciseConfiguration) => true;
    }
}
