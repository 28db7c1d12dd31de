// The logic camera's FSM, built by the start, enters the state of the behaviour the camera service gives it, and that state's actions move the driving camera.
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using VehicleDynamics;
using Xunit;

/// <summary>
/// Each test drives the main logic camera through the camera service or input and checks where the
/// driving camera ends up.
/// </summary>
public class CameraRigTests
{
    [Fact]
    public void ABehaviourChangeMovesTheDrivingCameraAndTheDriverViewTakesItBack()
    {
        var sim = Simulation.Start();
        var service = sim.Resolve<IAWSCameraService>();
        var model = sim.Resolve<IVehicleService>().MainVehicle.Model3D.transform;
        var camera = service.MainCamera;
        // The camera parent's world position is recorded before any change, to compare with once
        // the driver view is back.
        var seat = camera.parent.position;

        // After one frame of SMOOTH_FOLLOW the camera sits at offset (0, 3, -8) from the model
        // looking along (0, -3, 8); its pitch is atan(3/8), about 20.56 degrees, as the log line
        // shows.
        service.ChangeBehaviour(CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, model.gameObject, null);
        EngineHost.RunFrame();
        Assert.Equal(model.position + new Vector3(0f, 3f, -8f), camera.position);
        Assert.Equal(Quaternion.LookRotation(new Vector3(0f, -3f, 8f)).eulerAngles, camera.eulerAngles);
        Assert.Contains("LogicCamera [Simulation] behaviour [SMOOTH_FOLLOW] at (0.00, 3.00, -8.00) rotation (20.56, 0.00, 0.00)", sim.Log);

        service.SetDrivingCamera();
        // Holding CAMERA_LEFT for 100 frames leaves SIM_DRIVER at the recorded seat position with
        // local yaw 300, that is 60 degrees left of straight ahead.
        Rewired.ReInput.SetButton(ButtonActions.CAMERA_LEFT, true);
        EngineHost.RunFrames(100);
        Assert.Equal(CAMERA_BEHAVIOUR.SIM_DRIVER, service.MainLogicCamera.CurrentBehaviour.Behaviour);
        Assert.Equal(seat, camera.position);
        Assert.Equal(300f, camera.localEulerAngles.y, 1);
    }

    [Fact]
    public void TheMotorbikeRiderViewRollsWithTheLeanInput()
    {
        var sim = Simulation.Start(("VEHICLE_TYPE", "Motorbike"));
        var service = sim.Resolve<IAWSCameraService>();
        // Lean axis at 0.5 for five frames; the detached rider view rolls by lean times 20
        // degrees, so a lean of 0.5 gives local z 360 - 10 = 350.
        Rewired.ReInput.SetAxis(StartVehicle.LeanAxis, 0.5f);
        EngineHost.RunFrames(5);
        Assert.Equal(CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED, service.MainLogicCamera.CurrentBehaviour.Behaviour);
        var lean = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<IMotorcycleLean>().LeanInput;
        Assert.True(lean > 0.4f);
        Assert.Equal(360f - lean * 20f, service.MainCamera.localEulerAngles.z, 1);
    }

    [Fact]
    public void TheBackhoeLoaderSeatTurnsTheDriverViewWithTheLaneButtonsAndToTheBackhoe()
    {
        var sim = Simulation.Start(("VEHICLE_TYPE", "BackhoeLoader"));
        var seat = sim.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponent<BackhoeLoaderDescriptor>().RotatingSeat;
        // Holding LANEONE_P for 150 frames turns the rotating seat, which is the camera's parent,
        // to yaw 300; then button 273 held for 400 frames turns it to 180.
        Rewired.ReInput.SetButton((int)TellaDor.Services.Orchestrator.Game.AcionEnum.LANEONE_P, true);
        EngineHost.RunFrames(150);
        Assert.Same(seat, sim.Resolve<IAWSCameraService>().MainCamera.parent);
        Assert.Equal(300f, seat.localEulerAngles.y, 1);

        Rewired.ReInput.SetButton((int)TellaDor.Services.Orchestrator.Game.AcionEnum.LANEONE_P, false);
        Rewired.ReInput.SetButton(273, true);
        EngineHost.RunFrames(400);
        Assert.Equal(180f, seat.localEulerAngles.y, 1);
    }
}
