// The engine's part of the program: sets up the engine stand-in, creates the start scene through
// the project's start class, runs the frame loop and prints the log.
using System;
using TellaDor.Services;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 100;
        string config = null;
        string input = null;
        bool screen = false;
        bool realtime = false;
        string sceneName = "Main";
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--frames": frames = int.Parse(args[++i]); break;
                case "--config": config = System.IO.Path.GetFullPath(args[++i]); break;
                case "--input": input = args[++i]; break;
                case "--screen": screen = true; break;
                case "--realtime": realtime = true; break;
                case "--scene": sceneName = args[++i]; break;
                case "--help":
                    Console.WriteLine("host [--frames N] [--config settings.xml] [--input script.txt] [--screen] [--realtime] [--scene name]");
                    return 0;
                default:
                    Console.Error.WriteLine("Unknown option " + args[i]);
                    return 2;
            }
        }

        EngineHost.Reset(sceneName);
        Rewired.ReInput.Reset();
        if (input != null) InputScript.Load(input).Attach();
        // As the engine does, what the scene's set-up throws is logged and the run goes on.
        Zenject.SceneContext scene = null;
        try { scene = StartScene.Create(config); }
        catch (Exception e) { Debug.LogException(e); }
        if (realtime) RunInRealTime(frames);
        else EngineHost.RunFrames(frames);
        var orchestrator = scene?.Container.TryResolve<IOrchestrator>();
        Console.WriteLine("Ran " + frames + " frames; orchestrator ready: " + (orchestrator != null && orchestrator.OrchestratorReady));
        if (screen)
        {
            foreach (var line in ScreenPrint.Lines()) Console.WriteLine(line);
            ImguiDump.Print();
        }
        EngineHost.Quit();
        return 0;
    }

    /// <summary>
    /// Each frame starts no sooner than its time on the clock, so that two stations (two runs of
    /// the program) meet.
    /// </summary>
    private static void RunInRealTime(int frames)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < frames; i++)
        {
            int wait = (int)(i * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) System.Threading.Thread.Sleep(wait);
            EngineHost.RunFrame();
        }
    }
}
