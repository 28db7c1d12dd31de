// notes/services1.md J8, J9, J14: the driving, instructor and replay camera services and the
// frame-rate-driven rendering, through the program's camera installer.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Zenject;

public class CameraServiceTests
{
    /// <summary>
    /// The camera installer as the start builds it, installed over the running scene; the scene
    /// has no environment service yet, so an inert one stands in.
    /// </summary>
    private static DiContainer Cameras(Simulation sim)
    {
        var container = sim.Container.CreateSubContainer();
        container.Bind<IEnvironmentService>().FromInstance(DispatchProxy.Create<IEnvironmentService, TrafficTests.QuietEnvironment>());
        var installer = StartCameras.AddCameraInstaller(new GameObject("Cameras"));
        container.Inject(installer);
        installer.InstallBindings();
        return container;
    }

    private static IExerciseConfiguration Exercise(params string[] parameters) =>
        new ExerciseConfiguration(new ExerciseTemplate { Parameters = parameters.Select(key => new Param { key = key }).ToArray() });

    [Fact]
    public void TheDrivingCameraSitsOnTheDriverPivotAndAnnouncesItself()
    {
        var sim = Simulation.Start();
        var service = Cameras(sim).Resolve<IAWSCameraService>();
        var model = sim.Resolve<IVehicleService>().MainVehicle.Model3D;
        var changes = new List<(PIVOT_TYPE, string)>();
        bool ready = false, created = false;
        service.OnCameraPivotChanged += (camera, pivot, type) => changes.Add((type, pivot.Id));
        service.OnServiceReady += s => ready = true;
        service.OnCameraCreated += () => created = true;

        service.InitializeInScene(Exercise());

        var camera = (LogicCamera)service.MainLogicCamera;
        Assert.True(ready && created);
        Assert.Equal("LogicCamera [Simulation]", camera.name);
        Assert.Equal("DriverPivot", camera.transform.parent.name);
        Assert.Same(model.transform, camera.transform.parent.parent);
        Assert.Equal(CAMERA_BEHAVIOUR.SIM_DRIVER, camera.CurrentBehaviour.Behaviour);
        Assert.Equal(new[] { (PIVOT_TYPE.DRIVING, "DriverPivot") }, changes);
        Assert.Contains(sim.Log, l => l.StartsWith("AWSCameraService Creating Driving Camera with setting"));
        Assert.Contains("AWSCameraService Next Pivot [DRIVING]", sim.Log);
        Assert.Contains(sim.Log, l => l.StartsWith("AWSCameraService SendCameras [UserVehicleExternalCameraPivots"));
        Assert.Contains(sim.Log, l => l.StartsWith("AWSCameraService SendCameras [UserVehicleModel3D"));
    }
}
