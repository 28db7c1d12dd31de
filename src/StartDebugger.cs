using CodeStage.AdvancedFPSCounter;
using FENVENIA.PerformanceDebugger.VR;
using FENVENIA.PerformanceDebugger.Windows;
using PerformanceDebugger;
using UnityEngine;

/// <summary>
/// The performance debugger, built in code: the project context prefab holds the debugger panel
/// (keypad *), the FPS counter (F11), the VR camera cycler and the AGX dynamics tuning window
/// (input action 457), kept across scenes; each scene
/// holds the object that hands the panel's windows the scene's container.
/// </summary>
public static class StartDebugger
{
    public static void AddToProject(GameObject project)
    {
        var debugger = new GameObject("PerformanceDebugger");
        debugger.transform.SetParent(project.transform);
        var vr = new GameObject("PerformanceDebuggerVR");
        vr.transform.SetParent(debugger.transform);
        vr.AddComponent<PerformanceDebuggerVR>();
        debugger.AddComponent<PerformanceDebuggerManager>().vrpd = vr;
        var fps = debugger.AddComponent<PerformanceFPSManager>();
        fps.afps = debugger.AddComponent<AFPSCounter>();
        debugger.AddComponent<AGXDynamicsDebugWindow>().windowPosition = new Rect(10f, 10f, 250f, 400f);
    }

    public static void AddToScene()
    {
        new GameObject("ScenePerformanceDebugger").AddComponent<ScenePerformanceDebugger>();
    }
}
