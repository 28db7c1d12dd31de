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

    public static string Data(string file) => Path.GetFullPath(Path.Combine(System.AppContext.BaseDirectory, "data", file));
}
