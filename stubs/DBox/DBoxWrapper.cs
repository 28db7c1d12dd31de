// Stand-in for the D-Box motion platform SDK wrapper: a device, so a plain stand-in that opens,
// keeps the configuration and the last telemetry it is sent and moves nothing (stand-in, not the
// vendor's code).
using System;

public static class DBoxWrapper
{
    public static RACECONFIG Config { get; private set; }
    public static RACETELEMETRY Telemetry { get; private set; }

    public static void ClearLog() { }
    public static IntPtr GetLog() => IntPtr.Zero;
    public static int GetLastResult() => 0;
    public static bool Initialize(string appKey) => true;
    public static bool Open() => true;
    public static void Terminate() { }
    public static void SetConfig(ref RACECONFIG config) => Config = config;
    public static void Start() { }
    public static void Stop() { }
    public static void EngineStart() { }
    public static void EngineStop() { }
    public static void SendTelemetry(ref RACETELEMETRY telemetry) => Telemetry = telemetry;
    public static void Bang(float intensity, float angle) { }
}
