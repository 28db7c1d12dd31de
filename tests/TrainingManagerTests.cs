// Training manager: the exercise scene's mediator, its steps and the exercise's start and end.
using System;
using System.Collections.Generic;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Locutions;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Xunit;
using Zenject;

public class TrainingManagerTests
{
    /// <summary>The station services the training manager talks to, which the scene does not bind yet.</summary>
    private class Station : IGlobalLocutionService, IOutputService, ITrainingManagerGlobalService
    {
        public readonly List<string> Calls = new List<string>();
        public TrainingManager.Options Options = new TrainingManager.Options();
        public event Action OnSpeakStarted { add { } remove { } }
        public event Action OnSpeakCompleted { add { } remove { } }
        public void Stop() => Calls.Add("Stop");
        public void ClearLocutions() => Calls.Add("ClearLocutions");
        public void WriteValue(BabelSignal signal, float value) => Calls.Add("WriteValue " + signal + " " + value);
        public void ChangeBabelModuleParameter(Babel.WIDGETS module, int value) { }
        public TrainingManager.Options GetOptions() => Options;
        public void Clear() => Calls.Add("Clear");
        public List<TrainingManager.TMGoal> GetObjectives() => new List<TrainingManager.TMGoal>();
        public bool GetDisplayObjectives() => true;
    }

    private static Simulation StartExercise(Station station, bool autoStart = true)
    {
        SceneContext.ExtraBindingsInstallMethod = container =>
        {
            container.Bind(typeof(IGlobalLocutionService), typeof(IOutputService), typeof(ITrainingManagerGlobalService)).FromInstance(station);
            container.BindInterfacesAndSelfTo<TrainingManagerSceneService>().FromComponentInNewPrefab(StartTrainingManager.CreateScenePrefab()).AsSingle();
            container.Resolve<IContextService>().SetVariableValue("ExerciseType", autoStart);
        };
        try
        {
            return Simulation.Start(("Product_Key", "TM"));
        }
        finally
        {
            SceneContext.ExtraBindingsInstallMethod = null;
        }
    }

    [Fact]
    public void TheTrainingManagerStartsTheExerciseWhenTheSceneIsLoadedAndResetsTheQuizAtItsEnd()
    {
        var station = new Station();
        var sim = StartExercise(station);
        var service = sim.Resolve<TrainingManagerSceneService>();
        Assert.True(service.IsServiceReady);
        Assert.Same(service, sim.Resolve<ITrainingManagerSceneService>());
        Assert.True(service.SmartExercise.ExerciseUpdateExecute);

        bool ended = false;
        service.OnExerciseEnded += () => ended = true;
        service.EndExercise();
        Assert.True(ended);

        service.OnExerciseEndInScene();
        Assert.Equal(new[] { "WriteValue SetQuizMode 0", "WriteValue SetQuizTime 0", "Stop" }, station.Calls);
        Assert.True(MojoSharp.Machine.VirtualMachine.exerciseFinished);
        Assert.False(service.SmartExercise.ExerciseUpdateExecute);
        MojoSharp.Machine.VirtualMachine.exerciseFinished = false;
    }

    [Fact]
    public void AnExerciseThatIsNotAutoStartedWaitsAndItsReportVariablesAreKeptByKey()
    {
        var sim = StartExercise(new Station(), autoStart: false);
        var service = sim.Resolve<TrainingManagerSceneService>();
        Assert.False(service.SmartExercise.ExerciseUpdateExecute);
        Assert.Null(service.GetStep<BaseTrainingManagerStepProbe>());

        service.SetReportVariable("laps", "3");
        Assert.Equal("3", service.GetReportVariable("laps"));
        service.RemoveReportVariable("laps");
        Assert.Equal(string.Empty, service.GetReportVariable("laps"));
        Assert.Contains(sim.Log, l => l == "Could not get the value for variable 'laps'. Returning 0.");
        service.RemoveReportVariable("laps");
        Assert.Contains(sim.Log, l => l == "Could not remove variable 'laps'");
    }

    /// <summary>A step the game does not hold, so the step manager never creates it.</summary>
    private class BaseTrainingManagerStepProbe : BaseTrainingManagerStep
    {
        public override bool ShouldAddStep(TellaDor.Configuration.IExerciseConfiguration exerciseConfiguration) => true;
    }
}
