// Replay recording and playback: a drive
// recorded by the program and played back by the replay mode.
using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;
using Xunit;

public class ReplayTests
{
    /// <summary>
    /// Drives the car at full throttle for the given frames and ends the exercise: the recording
    /// service writes the replay. Gives its path and where the car was at the last step recorded
    /// (each step is recorded before the car moves in it).
    /// </summary>
    private static (string path, Vector3 end) RecordDrive(int frames, string exercise = null)
    {
        // A fresh temporary folder for each drive keeps each test's replay file apart.
        var folder = ("Configuration_ReplayPath", Directory.CreateTempSubdirectory().FullName);
        var sim = exercise == null ? Simulation.Start(folder) : ExerciseStartTests.StartOn(exercise, folder);
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        // Stopping one frame short reads the car where the last recorded step holds it. The final
        // frame then moves it past that point.
        EngineHost.RunFrames(frames - 1);
        var end = Object.FindObjectsOfType<RegistrableIdentity>().Single(i => i.GUID == StartVehicle.ModelEntity).transform.position;
        EngineHost.RunFrames(1);
        // Ending the exercise makes the recording service write the file whose path is returned.
        sim.Resolve<IOrchestrator>().InvokeEndExercise();
        return (sim.Resolve<ReplayRecordService>().ReplayPath, end);
    }

    /// <summary>
    /// Replay mode loads the file named by the replay file path setting at start.
    /// </summary>
    private static Simulation Replay(string path) =>
        Simulation.Start(("Configuration_SimulatorMode", "Replay"), ("Configuration_ReplayFilePath", path));

    [Fact]
    public void ARecordedDriveIsPlayedBackWithItsInfraction()
    {
        var (path, end) = RecordDrive(300);
        Assert.True(File.Exists(path));

        var sim = Replay(path);
        var replay = sim.Resolve<ReplaySceneService>();
        Assert.True(replay.IsServiceReady);
        var vehicle = replay.GraphicVehicles.Single().transform;
        // 300 frames at full throttle give exactly one speed limit infraction. The replay rebuilds
        // it from the file and logs it.
        Assert.Equal(1, sim.Resolve<IInfractionService>().Count(StartInfractions.SpeedLimitId));
        Assert.Contains(sim.Log, line => line.StartsWith("Infraction InfractionId: 5"));
        // Playing the file back logs no null reference.
        Assert.DoesNotContain(sim.Log, line => line.StartsWith("NullReferenceException"));

        replay.StartReplay(0f);
        // The car's z is sampled four times, 25 frames apart, during playback.
        var positions = Enumerable.Range(0, 4).Select(_ => { EngineHost.RunFrames(25); return vehicle.position.z; }).ToList();
        // Sorting leaves the samples as they were, so z never goes back. The next line asks for
        // real progress of more than 1 unit.
        Assert.Equal(positions.OrderBy(z => z), positions);
        Assert.True(positions.Last() > positions.First() + 1f);

        // Rewinding to 1 goes to the end of the timeline, where the car stands at the last
        // recorded step.
        replay.RewindToIndex(1f);
        Assert.Equal(end, vehicle.position);
    }

    [Fact]
    public void AReplayedInfractionKeepsTheTimeItWasRecordedAt()
    {
        var sim = Simulation.Start(("Configuration_ReplayPath", Directory.CreateTempSubdirectory().FullName));
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(300);
        var recorded = sim.Resolve<IInfractionService>().GetInfractionList().Single().Time;
        sim.Resolve<IOrchestrator>().InvokeEndExercise();

        var replayed = Replay(sim.Resolve<ReplayRecordService>().ReplayPath).Resolve<IInfractionService>().GetInfractionList().Single().Time;
        // A time with a fraction proves that the replay keeps the fraction rather than rounding
        // it.
        Assert.NotEqual(0f, recorded % 1f);
        Assert.Equal(recorded, replayed);
    }

    [Fact]
    public void ADriveOnTheFullEnvironmentIsPlayedBackOnIt()
    {
        var path = RecordDrive(200, "RainyDusk").path;
        // The replay runs on the same exercise the drive was recorded on.
        var sim = ExerciseStartTests.StartOn("RainyDusk", ("Configuration_SimulatorMode", "Replay"), ("Configuration_ReplayFilePath", path));
        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        var replay = sim.Resolve<ReplaySceneService>();
        var vehicle = replay.GraphicVehicles.Single().transform;
        replay.StartReplay(0f);
        var start = vehicle.position.x;
        EngineHost.RunFrames(100);
        // In this environment the car drives toward negative x.
        Assert.True(vehicle.position.x < start - 5f);
    }

    [Fact]
    public void TheReplaysDrivingCameraRidesOnTheReplayedVehicle()
    {
        var sim = Replay(RecordDrive(200).path);
        var replay = sim.Resolve<ReplaySceneService>();
        var vehicle = replay.GraphicVehicles.Single().transform;
        var camera = sim.Resolve<IAWSCameraService>().MainCamera;
        replay.StartReplay(0f);
        EngineHost.RunFrames(2);
        // The camera's offset is taken two frames in, once the camera follows the vehicle.
        var (offset, start) = (camera.position - vehicle.position, vehicle.position.z);
        EngineHost.RunFrames(100);
        Assert.True(vehicle.position.z > start + 5f);
        // Comparing the printed vectors ignores differences below their printed precision.
        Assert.Equal((vehicle.position + offset).ToString(), camera.position.ToString());
    }

    [Fact]
    public void PausingHoldsTheReplayAndRewindingPutsTheVehicleBackWhereItWas()
    {
        var sim = Replay(RecordDrive(200).path);
        var replay = sim.Resolve<ReplaySceneService>();
        var vehicle = replay.GraphicVehicles.Single().transform;
        // Rewinding to a quarter without playing places the vehicle at that point of the timeline.
        replay.RewindToIndex(0.25f);
        var quarter = vehicle.position;

        replay.StartReplay(0.25f);
        EngineHost.RunFrames(40);
        replay.PauseReplay();
        var paused = vehicle.position;
        EngineHost.RunFrames(40);
        Assert.False(replay.IsPlaying);
        // After the pause, 40 more frames leave the vehicle where it stopped.
        Assert.Equal(paused, vehicle.position);
        Assert.True(paused.z > quarter.z);

        replay.RewindToIndex(0.25f);
        // Rewinding to the same fraction restores exactly the same position.
        Assert.Equal(quarter, vehicle.position);
    }

    [Fact]
    public void AnObjectIsRecordedAsItsIdentityThenEachRecorderUpToItsEndMark()
    {
        var sim = Simulation.Start();
        var go = new GameObject("Box");
        Machines.Set(go.AddComponent<RegistrableIdentity>(), "m_GUID", "BOX");
        var controller = new ReplayRecordController(go, sim.Container);
        // The box is recorded at frames 0 to 3 and moved just before frame 2, so its transform
        // changes only there.
        for (int index = 0; index < 4; index++)
        {
            if (index == 2) go.transform.position = new Vector3(1f, 2f, 3f);
            controller.Record(index);
        }
        var stream = new MemoryStream();
        controller.ToFile(new BinaryWriter(stream));

        var reader = new BinaryReader(new MemoryStream(stream.ToArray()));
        // The object's record opens with its GUID string and then its instance ID.
        Assert.Equal("BOX", reader.ReadString());
        Assert.Equal(go.GetComponent<RegistrableIdentity>().InstanceID, reader.ReadInt32());
        Assert.Equal(RecorderID.TRANSFORM_RECORDER, (RecorderID)reader.ReadInt16());
        // Each sample is its int frame index followed by its data. The first transform sample is
        // frame 0, whose 18 bytes are skipped.
        Assert.Equal(0, reader.ReadInt32());
        reader.ReadBytes(18);
        // Frames 1 and 3 are absent because only frames where the transform changed are written.
        // Frame 2's data starts with the new position's three floats and is followed by 6 more
        // bytes.
        Assert.Equal(2, reader.ReadInt32());
        Assert.Equal(new Vector3(1f, 2f, 3f), new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
        reader.ReadBytes(6);
        // -1 ends a recorder's samples.
        Assert.Equal(-1, reader.ReadInt32());
        // The other recorders follow until the end-of-object mark. Each one has an ID, a frame 0
        // sample and a closing -1.
        for (var id = (RecorderID)reader.ReadInt16(); id != RecorderID.END_GAMEOBJECT; id = (RecorderID)reader.ReadInt16())
        {
            Assert.Contains(id, new[] { RecorderID.TRANSFORM_SCALE_RECORDER, RecorderID.ACTIVE_RECORDER });
            Assert.Equal(0, reader.ReadInt32());
            // Active data takes 1 byte and scale data 12.
            reader.ReadBytes(id == RecorderID.ACTIVE_RECORDER ? 1 : 12);
            Assert.Equal(-1, reader.ReadInt32());
        }
        // Nothing follows the end mark.
        Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
    }

    [Fact]
    public void AReplayFileThatCannotBeOpenedFailsTheReplayService()
    {
        // The path is a unique file name in the temp folder that is never created.
        var sim = Replay(Path.Combine(Path.GetTempPath(), "missing-" + System.Guid.NewGuid() + ".smkrz"));
        Assert.False(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.False(sim.Resolve<ReplaySceneService>().IsServiceReady);
        Assert.Contains(sim.Log, line => line.StartsWith("Cannot Open Replay File"));
        // The log line ends with the reader's failure code.
        Assert.Contains(sim.Log, line => line.EndsWith("binary_reader_null"));
    }
}
