// The AGX simulation plugin,
// its licence check, the contact routing of the collisions service and the collision and sensor reporting.
using System.Collections.Generic;
using System.Linq;
using AGXUnity;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
using UnityEngine;
using VehicleDynamics.AGX;
using Xunit;

public class AgxPhysicsTests
{
    /// <summary>
    /// Two full interface names, comma-separated, are given to the orchestrator as the plugins to
    /// load: the AGX enabler and the services loader.
    /// </summary>
    private const string Plugins = "TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin.IAlgorixEnablerPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin";

    /// <summary>
    /// Every test starts the TM product with these plugins, and extra settings are appended after
    /// the two fixed pairs, so a test adds keys such as Configuration_FixedTimeStep without
    /// repeating the base ones.
    /// </summary>
    private static Simulation StartTM(params (string, string)[] settings) =>
        Simulation.Start(new[] { ("Product_Root", "TM"), ("Orchestrator_Plugins", Plugins) }.Concat(settings).ToArray());

    [Fact]
    public void TrainingManagerProductBringsUpAGXAndTheLicenceIsRefused()
    {
        var sim = StartTM(("Configuration_FixedTimeStep", "0.01"));

        var plugin = sim.Resolve<IAlgorixEnablerPlugin>();
        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.True(plugin.IsEnabled);
        // The setting "0.01" is expected to become Time.fixedDeltaTime as the float 0.01f.
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Assert.NotNull(GameObject.Find("AGXUnity.ScriptAssetManager"));
        Assert.NotNull(GameObject.Find("AGXUnity.CollisionGroupsManager"));
        // With no licence provider the log must show the licence as refused, yet the collisions
        // service is still expected to be ready, so a refused licence does not stop startup.
        Assert.Contains("AGXLicenseManager License is valid: False", sim.Log);
        Assert.Contains("AGXLicenseManager Cerberus didn't provide a license", sim.Log);
        Assert.True(sim.Resolve<IAlgoryxCollisionsService>().IsServiceReady);
    }

    [Fact]
    public void DisabledAGXOnlyReportsThePluginAndTheServiceListensToNothing()
    {
        var sim = StartTM(("Algorix_Enabled", "false"));

        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.False(sim.Resolve<IAlgorixEnablerPlugin>().IsEnabled);
        Assert.False(sim.Resolve<IAlgoryxCollisionsService>().IsServiceReady);
        // With Algorix_Enabled set to false the orchestrator still comes up, but no line may
        // mention a licence, so the licence check is expected to run only with AGX enabled.
        Assert.DoesNotContain(sim.Log, line => line.Contains("License"));
    }

    [Fact]
    public void OutsideSimulationModeStepsAreDisabled()
    {
        // In TrainingManager mode the AGX simulation is expected not to step on its own and not to
        // show its error GUI.
        var sim = StartTM(("Configuration_SimulatorMode", "TrainingManager"));

        var agx = sim.Resolve<IAlgorixEnablerPlugin>().AGXSimulation;
        Assert.Equal(AGXUnity.Simulation.AutoSteppingModes.Disabled, agx.AutoSteppingMode);
        Assert.False(agx.ShowGuiOnError);
    }

    /// <summary>
    /// This builds an object with a RigidBody, a MultiTag only when tags are given, and an
    /// initialized sphere, and returns the object with the sphere's native geometry, which contacts
    /// are made from.
    /// </summary>
    private static (GameObject go, agxCollide.Geometry geometry) Body(string name, params Tags[] tags)
    {
        var go = new GameObject(name);
        go.AddComponent<RigidBody>();
        if (tags.Length > 0) go.AddComponent<MultiTag>().Tags.AddRange(tags);
        return (go, go.AddComponent<AGXUnity.Collide.Sphere>().GetInitialized<AGXUnity.Collide.Sphere>().NativeGeometry);
    }

    /// <summary>
    /// The speed is put into the x part of the contact vector, and the tests use it as the impact
    /// velocity, for example 0.005 for a slow touch against 1.0 for a real hit.
    /// </summary>
    private static agxCollide.GeometryContact Contact(agxCollide.Geometry a, agxCollide.Geometry b, double speed) =>
        new agxCollide.GeometryContact(a, b, new agx.Vec3(speed, 0, 0));

    [Fact]
    public void ContactsOfAPartWithATaggedBodyReachThePartsCallback()
    {
        var sim = StartTM();
        var service = sim.Resolve<IAlgoryxCollisionsService>();
        var native = sim.Resolve<IAlgorixEnablerPlugin>().AGXSimulation.Native;
        var pallet = Body("Pallet", Tags.Pallet_AGX);
        var (partGo, part) = Body("Fork");
        var listener = partGo.AddComponent<CargoCollisionListenerAGX>();
        listener.CollisionWith.Add(Tags.Pallet_AGX);
        listener.GetInitialized<CargoCollisionListenerAGX>();
        var hits = new List<(GameObject, GameObject, Tags[])>();
        // The callback records the part, the other body and that body's tags, and keeps the
        // contact.
        service.AddEnterListener(listener, (t, a, b, c, tags) => { hits.Add((a, b, tags)); return agxSDK.ContactEventListener.KeepContactPolicy.KEEP_CONTACT; });
        // The pallet is registered with its MultiTag so the service knows its tags, and
        // registration is expected to return true.
        Assert.True(service.RegisterDynamicRigidBody(pallet.go.GetComponent<RigidBody>(), pallet.go.GetComponent<MultiTag>()));

        // The part comes first and the pallet second, and the single hit must keep that order and
        // carry the pallet's tag list.
        native.ReportImpact(Contact(part, pallet.geometry, 1.0));

        var hit = Assert.Single(hits);
        Assert.Same(partGo, hit.Item1);
        Assert.Same(pallet.go, hit.Item2);
        Assert.Equal(new[] { Tags.Pallet_AGX }, hit.Item3);
    }

    [Fact]
    public void SlowUntaggedOrExcludedContactsAreNotReportedButSensorsAlwaysAre()
    {
        var sim = StartTM();
        var service = sim.Resolve<IAlgoryxCollisionsService>();
        var native = sim.Resolve<IAlgorixEnablerPlugin>().AGXSimulation.Native;
        var pallet = Body("Pallet", Tags.Pallet_AGX);
        var wall = Body("Wall", Tags.Wall_AGX);
        var (partGo, part) = Body("Cargo");
        var excluded = Body("Forks");
        var listener = partGo.AddComponent<CargoCollisionListenerAGX>();
        listener.CollisionWith.Add(Tags.Pallet_AGX);
        listener.ExcludedShapes.Add(excluded.go);
        listener.GetInitialized<CargoCollisionListenerAGX>();
        var hits = 0;
        service.AddEnterListener(listener, (t, a, b, c, tags) => { hits++; return agxSDK.ContactEventListener.KeepContactPolicy.KEEP_CONTACT; });
        service.RegisterDynamicRigidBody(pallet.go.GetComponent<RigidBody>(), pallet.go.GetComponent<MultiTag>());
        service.RegisterDynamicRigidBody(wall.go.GetComponent<RigidBody>(), wall.go.GetComponent<MultiTag>());

        // Each of these three contacts must be dropped: the pallet one is too slow at 0.005, the
        // wall carries Wall_AGX, which the listener does not ask for, and Forks is in
        // ExcludedShapes.
        native.ReportImpact(Contact(part, pallet.geometry, 0.005));
        native.ReportImpact(Contact(part, wall.geometry, 1.0));
        native.ReportImpact(Contact(part, excluded.geometry, 1.0));
        Assert.Equal(0, hits);

        // Once the pallet is a sensor, a contact at speed 0 with the sensor listed first is
        // counted, so sensors skip both the speed check and the ordering.
        pallet.geometry.setSensor(true);
        native.ReportImpact(Contact(pallet.geometry, part, 0.0));
        Assert.Equal(1, hits);

        // After removal the same fast pallet contact, which would otherwise count, leaves hits at
        // 1.
        service.RemoveEnterListener(listener);
        native.ReportImpact(Contact(part, pallet.geometry, 1.0));
        Assert.Equal(1, hits);
    }

    [Fact]
    public void FoundShapesAreTaggedAndImpactsLoggedByTagPair()
    {
        var sim = StartTM();
        var fork = Body("Fork", Tags.Fork_AGX).go;
        var pallet = Body("Pallet", Tags.Pallet_AGX).go;
        Body("Crate");
        var controllerGo = new GameObject("Collisions");
        var controller = controllerGo.AddComponent<CollisionController>();
        controllerGo.AddComponent<FindAGXObjects>();
        // One frame is run so FindAGXObjects can process the scene before the Uuid lookups below.
        EngineHost.RunFrames(1);
        string Id(GameObject go) => go.GetComponent<AGXUnity.IO.Uuid>().Native.str();

        controller.CheckCollisionObjects(Id(fork), Id(pallet), 1.5);
        // The last log line belongs to this second call, so the pallet-first call must name
        // Pallet_AGX first, while the fork-first line must appear somewhere in the log.
        controller.CheckCollisionObjects(Id(pallet), Id(fork), 1.5);
        Assert.Equal("C -> Pallet_AGX Impact with Fork_AGX At Velocity 1.5", sim.Log.Last());
        Assert.Contains("C -> Fork_AGX Impact with Pallet_AGX At Velocity 1.5", sim.Log);
        // Crate has no tags, and a log line starting with its name is expected for it.
        Assert.Contains(sim.Log, line => line.StartsWith("El gameobject Crate"));

        var lines = sim.Log.Count;
        // An id that matches no object must add no log line at all.
        controller.CheckCollisionObjects(Id(fork), "unknown", 1.5);
        Assert.Equal(lines, sim.Log.Count);
    }

    [Fact]
    public void ASensorReportsOneEventEveryTwoSecondsOfSimulation()
    {
        var sim = StartTM();
        var native = sim.Resolve<IAlgorixEnablerPlugin>().AGXSimulation.Native;
        var (sensorGo, sensor) = Body("Gate");
        sensorGo.AddComponent<SensorAGX>().GetInitialized<SensorAGX>();
        var other = Body("Truck").geometry;
        var impacts = new List<double>();
        // The listener is tied to the Gate geometry and records the time of each accepted event.
        native.addEventListener(new SensorListener((t, c) => { impacts.Add(t); return agxSDK.ContactEventListener.KeepContactPolicy.KEEP_CONTACT; }, null, null, sensor));

        // If each step advances the clock by its value, contacts fall at 1.0, 2.5, 3.0 and 5.5;
        // two events 3.0 apart match 2.5 and 5.5, since 1.0 is less than two seconds from the
        // start and 3.0 less than two after 2.5.
        foreach (var step in new[] { 1.0, 1.5, 0.5, 2.5 })
        {
            native.stepForward(step);
            native.ReportImpact(Contact(other, sensor, 1.0));
            // A contact with an unrelated geometry on every step checks that the listener fires
            // only for its own sensor.
            native.ReportImpact(Contact(other, Body("Elsewhere").geometry, 1.0));
        }

        // SensorAGX is expected to have made the Gate geometry a sensor and to have logged it by
        // name.
        Assert.True(sensor.isSensor());
        Assert.Equal(2, impacts.Count);
        Assert.Equal(3.0, impacts[1] - impacts[0], 6);
        Assert.Contains("Is Sensor Gate", sim.Log);
    }
}
