// Test helper: starts the program as the host does, on a settings file of the test's own.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Simulation
{
    public readonly List<string> Log = new List<string>();
    public SceneContext Scene;

    public DiContainer Container => Scene.Container;
    public T Resolve<T>() => Scene.Container.Resolve<T>();

    /// <summary>Starts on the shipped settings, with the given settings overriding theirs.</summary>
    public static Simulation Start(params (string key, string value)[] settings) => Start(null, settings);

    /// <summary>Starts with the objects that scene() builds, as the Unity scene holds them before its context runs.</summary>
    public static Simulation Start(System.Action scene, params (string key, string value)[] settings)
    {
        var sim = new Simulation();
        EngineHost.Reset();
        Rewired.ReInput.Reset();
        AkSoundEngine.Reset();
        scene?.Invoke();
        Application.logMessageReceived += (text, stack, type) => sim.Log.Add(text);
        var shipped = System.Xml.Linq.XDocument.Load(Application.dataPath + "/configuration/settings.xml");
        // A trainee listens on a port of the system's choosing, and an instructor finds no trainee there.
        settings = settings.Prepend(("Configuration_NetworkPort", "0")).ToArray();
        foreach (var (key, value) in settings)
        {
            Extensions.Remove(shipped.Root.Elements("Setting").Where(e => (string)e.Attribute("key") == key));
            shipped.Root.Add(new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("key", key), new System.Xml.Linq.XAttribute("value", value)));
        }
        var path = Path.Combine(Path.GetTempPath(), "sim-settings-" + System.Guid.NewGuid() + ".xml");
        shipped.Save(path);
        sim.Scene = StartScene.Create(path);
        EngineHost.RunFrames(2);
        return sim;
    }

    /// <summary>Turns the user vehicle's key to its first position (on) through the driver's input.</summary>
    public void KeyOn()
    {
        Rewired.ReInput.SetButton(30, true);
        EngineHost.RunFrames(2);
    }

    /// <summary>Starts the user vehicle's engine with its key (start, then back to on) and selects D: the car ready to drive.</summary>
    public void StartDriving()
    {
        Rewired.ReInput.SetButton(30, true);
        Rewired.ReInput.SetButton(31, true);
        EngineHost.RunFrames(3);
        Rewired.ReInput.SetButton(31, false);
        Rewired.ReInput.SetButton(440, true);
        EngineHost.RunFrames(2);
        Rewired.ReInput.SetButton(440, false);
    }

    public static string Data(string file) => Path.GetFullPath(Path.Combine(System.AppContext.BaseDirectory, "data", file));
}
