// The replay file header reader.
using System;
using System.Collections.Generic;
using System.IO;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Replay;
using Xunit;

public class ReplayFileTests
{
    /// <summary>
    /// Writes a replay file in the layout the reader expects and returns its path in the temp
    /// folder; the GUID makes each name unique.
    /// </summary>
    private static string WriteReplay(bool withSession, params (string key, string value)[] parameters)
    {
        var path = Path.Combine(Path.GetTempPath(), "replay-" + Guid.NewGuid() + ".rep");
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            // A leading int 0, which the reader reports as ReplayVersion.v0.
            writer.Write(0);
            if (withSession)
            {
                // A -3 here comes before five session strings; without it, the reader gives the
                // session fields as "-".
                writer.Write(-3);
                foreach (var s in new[] { "05/03/2024", "14:07", "Ana", "Port", "TRUCK" }) writer.Write(s);
            }
            // Exercise template id, exercise id, title, and one more string the tests do not
            // check.
            foreach (var s in new[] { "TPL_7", "EX_7", "Night delivery", "Deliver before dawn" }) writer.Write(s);
            // The parameter count as a 16-bit value, then each key and value as strings.
            writer.Write((short)parameters.Length);
            foreach (var (key, value) in parameters) { writer.Write(key); writer.Write(value); }
            // A trailing float, which the first test reads to show where the reader stopped.
            writer.Write(0.02f);
        }
        return path;
    }

    [Fact]
    public void HeaderAndExerciseAreReadAndTheReaderIsLeftAtTheObjects()
    {
        var sim = Simulation.Start();
        var replayFile = sim.Container.Instantiate<ReplayFileManager>();
        var path = WriteReplay(true, ("WEATHER_TYPE", "RAINY"), ("DAYTIME", "NIGHT"));
        SessionInfo sessionAtEvent = null;
        // Captures Session at the moment the event fires, showing it is already filled by then.
        replayFile.OnSessionInfoLoaded = () => sessionAtEvent = replayFile.Session;

        Assert.True(replayFile.ReadExerciseConfigurationAndKeepOpen(path, out ReplayExercise exercise));

        Assert.Equal(ReplayVersion.v0, replayFile.Version);
        Assert.Equal("Ana", sessionAtEvent.StudentName);
        Assert.Equal("TRUCK", replayFile.Session.Vehicle);
        var configuration = (ExerciseConfiguration)exercise.exerciseConfiguration;
        Assert.Equal("TPL_7", configuration.ExerciseTemplate.Id);
        Assert.Equal("EX_7", configuration.Id);
        Assert.Equal("Night delivery", configuration.Title);
        Assert.Equal("NIGHT", exercise.ExerciseParams["DAYTIME"]);
        // The next value in the stream is the trailing float, so the header and exercise were
        // consumed exactly.
        Assert.Equal(0.02f, replayFile.Reader.ReadSingle());
        replayFile.CloseFile();
        Assert.False(replayFile.IsOpen);
        Assert.True(File.Exists(path)); // a plain replay is the user's own file: closing keeps it
    }

    [Fact]
    public void SessionInfoIsOptionalAndARepeatedParameterKeepsItsLastValue()
    {
        var replayFile = new ReplayFileManager();
        // Reads a header without session info and closes the file; the SCENARIO key is written
        // twice.
        Assert.True(replayFile.ReadTopFileInformationAndClose(WriteReplay(false, ("SCENARIO", "A"), ("SCENARIO", "B")), out var top));
        Assert.Equal("-", top.header.StudentName);
        Assert.Equal("EX_7", ((ExerciseConfiguration)top.exercise.exerciseConfiguration).Id);
        // Only the last value, B, is kept for the repeated key.
        Assert.Equal(new Dictionary<string, string> { ["SCENARIO"] = "B" }, top.exercise.ExerciseParams);
    }

    [Fact]
    public void UnreadableFilesAreReportedAsFailures()
    {
        var sim = Simulation.Start();
        var replayFile = new ReplayFileManager();
        var truncated = Path.Combine(Path.GetTempPath(), "replay-" + Guid.NewGuid() + ".rep");
        // Eight bytes, too few for a whole header, so the read fails and the session keeps its "-"
        // defaults.
        File.WriteAllBytes(truncated, new byte[] { 0, 0, 0, 0, 0xFD, 0xFF, 0xFF, 0xFF });
        Assert.False(replayFile.ReadHeaderAndClose(truncated, out var session));
        Assert.Equal("-", session.Vehicle);

        // A file that does not exist fails too, leaving the version at v0 and logging Cannot Open
        // Replay File.
        Assert.False(replayFile.ReadVersionAndClose(Path.Combine(Path.GetTempPath(), "missing.smkrz"), out var version));
        Assert.Equal(ReplayVersion.v0, version);
        Assert.Contains(sim.Log, line => line.StartsWith("Cannot Open Replay File"));
        Assert.False(ReplayFileManager.Exists(Path.Combine(Path.GetTempPath(), "missing.smkrz")));
    }
}
