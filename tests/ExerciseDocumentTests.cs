// The exercise document model and its XML persistence.
using System;
using System.IO;
using System.Xml.Serialization;
using TellaDor;
using TrainingManager;
using UnityEngine;
using Xunit;

public class ExerciseDocumentTests
{
    [Fact]
    public void ExerciseBuiltThroughTheContainerIsSavedAndReadBack()
    {
        var sim = Simulation.Start();
        // The exercise is built through the container instead of with new, as the scene would
        // build it.
        var exercise = sim.Container.Instantiate<TmExercise>();
        // Adding a goal whose alias is already present replaces it: after 3 and then 5 for g1, the
        // file holds a single goal with 5 repetitions.
        exercise.AddGoal(new TMGoal("g1", 3));
        exercise.AddGoal(new TMGoal("g1", 5));
        exercise.AddInfraction(new TMInfraction("SecurityBelt", 2));
        exercise.AddSpawnPoint(new TMSpawnPoint { Id = 1, Name = "start", InitialSpawnPoint = true, Position = new Vector3(1, 2, 3) });
        exercise.AddResource(new TMResource { Id = 7, Type = 2 });
        var path = Path.Combine(Path.GetTempPath(), "exercise-" + Guid.NewGuid() + ".xml");

        // SaveFile writes XML that a plain XmlSerializer for TmExercise reads back, and ToXml
        // writes each goal as attributes alias and repetitions.
        TmExercise.SaveFile(exercise, path);
        TmExercise read;
        using (var stream = File.OpenRead(path)) read = (TmExercise)new XmlSerializer(typeof(TmExercise)).Deserialize(stream);

        Assert.Equal(5, Assert.Single(read.Goals).Repetitions);
        Assert.Equal(2, read.GetInfraction("SecurityBelt").Points);
        Assert.Equal(new Vector3(1, 2, 3), read.GetInitialSpawnPoint().Position);
        Assert.Equal(2, read.GetResource(7).Type);
        Assert.Contains("<goal alias=\"g1\" repetitions=\"5\" />", TmExercise.ToXml(read));
        File.Delete(path);
    }

    [Fact]
    public void ExerciseFileCarriesItsTrainingManagerDocument()
    {
        BaseExerciseConfiguration configuration;
        // Reads the sample exercise file; its embedded training-manager document comes out as
        // TrainingManagerExercise with its licence points and initial spawn point.
        using (var stream = File.OpenRead(Simulation.Data("exercise.xml")))
            configuration = (BaseExerciseConfiguration)new XmlSerializer(typeof(BaseExerciseConfiguration)).Deserialize(stream);

        Assert.Equal("Yard", configuration.Title);
        Assert.Equal(900, configuration.ExerciseTime);
        Assert.Equal("RAIN", Assert.Single(configuration.Parameters).value);
        var exercise = configuration.TrainingManagerExercise;
        Assert.Equal(12, exercise.TotalLicensePoints);
        Assert.Equal("bay", exercise.GetInitialSpawnPoint().Name);
        Assert.Equal(new Vector3(4, 0, -7.5f), exercise.GetInitialSpawnPoint().Position);
    }

    [Fact]
    public void ListsAreKeyedAndRemovalsOfUnknownEntriesFail()
    {
        var exercise = new TmExercise();
        var point = new TMSpawnPoint { Id = 3 };
        // Spawn points are keyed by Id: adding the same Id twice returns false, removing an absent
        // Id returns false, and once the only point is removed there is no initial spawn point.
        Assert.True(exercise.AddSpawnPoint(point));
        Assert.False(exercise.AddSpawnPoint(point));
        Assert.False(exercise.RemoveSpawnPoint(99));
        Assert.True(exercise.RemoveSpawnPoint(3));
        Assert.Null(exercise.GetInitialSpawnPoint());

        exercise.AddResource(new TMResource { Id = 1, Type = 4 });
        exercise.AddResource(new TMResource { Id = 2, Type = 4 });
        // RemoveUniqueResource removes and returns the first resource of the given type, here Id 1
        // of the two of type 4, and returns null when no resource has that type.
        Assert.Equal(1, exercise.RemoveUniqueResource(4).Id);
        Assert.Null(exercise.RemoveUniqueResource(5));
        // LoadExercise reports false for this file name.
        Assert.False(exercise.LoadExercise("any.xml"));

        var locutions = new TMExerciseLocutions();
        locutions.AddLocution(new TMText { Alias = "main_title", Text = "Old" });
        locutions.AddLocution(new TMText { Alias = "main_desc", Text = "Desc" });
        // ModifyLocution replaces the entry with the same alias and leaves it at index 1, after
        // main_desc, so the changed entry ends up last.
        locutions.ModifyLocution(new TMText { Alias = "main_title", Text = "New" });
        Assert.Equal("New", locutions.Locutions[1].Text);
        Assert.False(locutions.RemoveLocution("none"));
        // AddLocution accepts a second main_desc, and that duplicate alias then makes
        // GetLocutionsDictionary throw ArgumentException.
        locutions.AddLocution(new TMText { Alias = "main_desc", Text = "Again" });
        Assert.Throws<ArgumentException>(() => locutions.GetLocutionsDictionary());
    }
}
