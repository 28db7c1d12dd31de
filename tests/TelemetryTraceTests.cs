// The telemetry trace file.
using System.IO;
using TellaDor.Services;
using Xunit;

public class TelemetryTraceTests
{
    private class Trace : IPersistent
    {
        public string PersistentRepresentation { get; set; }
    }

    [Fact]
    public void TracesAreWrittenOneLineEachToTheRunsTelemetryFile()
    {
        // A fresh temporary folder ensures the single file found below is this run's file.
        var folder = Directory.CreateTempSubdirectory("telemetry").FullName;
        var sim = Simulation.Start(("Configuration_TelemetryPath", folder));
        var persistent = sim.Resolve<IPersistentService>();

        persistent.WriteTrace(new Trace { PersistentRepresentation = "speed;42" });
        persistent.WriteTrace(new Trace { PersistentRepresentation = "gear;3" });
        // The file is read only after Dispose, and both traces are expected in it by then. The
        // service still reports ready afterwards.
        persistent.Dispose();

        var file = Assert.Single(Directory.GetFiles(folder));
        // The file name is "Telemetry_" followed by 18 digits and ".txt". Each trace's
        // representation is one line, in write order.
        Assert.Matches(@"Telemetry_\d{18}\.txt$", file);
        Assert.Equal(new[] { "speed;42", "gear;3" }, File.ReadAllLines(file));
        Assert.True(persistent.IsServiceReady);
    }
}
