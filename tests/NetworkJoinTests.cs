// Two stations joined over the network. The
// trainee's simulator, started in this process, hosts the session at the settings' address; the
// instructor's station is played by a client of the network stand-in that exchanges the program's
// messages with it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Infraction;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using Xunit;

public class NetworkJoinTests
{
    /// <summary>Connects a client to the trainee's simulator, as the instructor's station does, with its handlers.</summary>
    private static NetworkClient Join(params (NetMessageType type, NetworkMessageDelegate handler)[] handlers)
    {
        // Handlers are registered before Connect, so they are already in place for messages that
        // arrive as soon as the connection opens.
        var client = new NetworkClient();
        foreach (var (type, handler) in handlers) client.RegisterHandler((short)type, handler);
        // The trainee answers in its frames, so the client connects beside them.
        var address = JALTALORMonoInstaller.Configuration.GetValue(StartNetwork.AddressKey);
        // Connect runs on a pool thread while RunUntil keeps running frames on this thread. The
        // assertion then checks that the connection came up.
        var connecting = Task.Run(() => client.Connect(address, NetworkServer.listenPort));
        RunUntil(() => connecting.IsCompleted);
        Assert.True(client.isConnected);
        return client;
    }

    /// <summary>Runs frames until the condition holds, for a few seconds at most: the messages travel on sockets.</summary>
    private static void RunUntil(Func<bool> done)
    {
        // Each round runs one frame and sleeps 1 ms, for up to 5000 ms. The last assertion fails
        // the test if the condition still does not hold, so a timeout never passes quietly.
        var clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            EngineHost.RunFrame();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    [Fact]
    public void AJoiningStationThatAnnouncesTheVehicleHearsTheTraineesPivotsBack()
    {
        var sim = Simulation.Start();
        // The log shows the trainee listening on the loopback address at NetworkServer.listenPort.
        Assert.Contains("Simulation listening at 127.0.0.1:" + NetworkServer.listenPort, sim.Log);
        var model = sim.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponent<NetworkIdentity>();
        // The camera pivots entity is found by the name its spawned clone carries.
        var pivots = UnityEngine.Object.FindObjectsOfType<NetworkIdentity>().Single(i => i.name == StartVehicle.ExternalCameraPivotsEntity + "(Clone)");
        var received = new List<NetworkInstanceId>();
        var client = Join((NetMessageType.VEHICLE_CAMERA_PIVOTS, m => received.Add(m.ReadMessage<NetIdentityNetMessage>().instanceId)));

        // Announcing the model's netId should bring two replies in order: first the pivots
        // entity's id, then the model's own id echoed back.
        client.Send((short)NetMessageType.VEHICLE_CAMERA_PIVOTS, new NetIdentityNetMessage(model.netId));

        RunUntil(() => received.Count == 2);
        Assert.Equal(new[] { pivots.netId, model.netId }, received);
        Assert.False(model.netId.IsEmpty());
        Assert.Contains("AWSCameraServiceSaving camera pivots " + model.gameObject, sim.Log);
    }

    [Fact]
    public void TheInstructorsWeatherAndSpawnRequestsApplyOnTheTrainee()
    {
        // This test starts on the full environment so that weather changes apply and are logged.
        var sim = PhysicEnvironmentTests.StartOnFullEnvironment();
        var environment = sim.Resolve<IEnvironmentService>();
        var body = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform;
        var echoed = 0;
        var client = Join((NetMessageType.ENVIRONMENT_CONFIGURATION, m => echoed++));

        // The request copies the current configuration with only the weather changed to RAINY. The
        // spawn request asks for position (200, 0, 50) facing 90 degrees of yaw.
        var rain = new EnvironmentConfiguration(environment.EnvironmentConfig) { CurrentWeather = EnvironmentParams.TWeather.RAINY };
        client.Send((short)NetMessageType.CLIENT_SEND_ENVIRONMENT, new EnvironmentConfigurationNetMessage(rain));
        client.Send((short)NetMessageType.PI_USERSPAWNREQUEST, new PISpawnPositionNetMessage(new Vector3(200, 0, 50), Quaternion.Euler(0, 90, 0)));

        // The wait ends only when the body stands at exactly the requested position.
        RunUntil(() => body.position == new Vector3(200, 0, 50));
        Assert.Equal(EnvironmentParams.TWeather.RAINY, environment.EnvironmentConfig.CurrentWeather);
        Assert.Contains("TellaDor.Services.EnvironmentService.EnvironmentService EVENT Weather --> RAINY", sim.Log);
        // A received configuration is applied, not sent back to the station whose change it is.
        for (var i = 0; i < 20; i++) { EngineHost.RunFrame(); Thread.Sleep(5); }
        // No ENVIRONMENT_CONFIGURATION message reached the client during the twenty extra frames.
        Assert.Equal(0, echoed);
    }

    [Fact]
    public void AnInstructorsEventPressesItsActionOnTheTraineesInput()
    {
        var sim = Simulation.Start();
        // The input installer binds it unless another simulator instance runs (as test hosts do).
        sim.Container.Instantiate<NetControllerForRewired>().Initialize();
        var breakdowns = sim.Resolve<IVehicleService>().MainVehicle.BreakdownController;
        var client = Join();

        // The event names the puncture button. The wait ends once any breakdown is active, and
        // exactly one must be active, with the Puncture id.
        client.Send((short)NetMessageType.PI_EVENT, new PIEventNetMessage(StartVehicle.PunctureButton));

        RunUntil(() => breakdowns.GetBrokendowns().Any(b => b.IsBrokenDown));
        Assert.Contains("PI event: action " + StartVehicle.PunctureButton, sim.Log);
        Assert.Equal(VehicleDynamics.Breakdown.Id.Puncture, breakdowns.GetBrokendowns().Single(b => b.IsBrokenDown).Id);
    }

    [Fact]
    public void TheTraineesSpeedingAndPointsReachTheJoinedStation()
    {
        // The exercise's licence points are the trainee's security maximum.
        var sim = InfractionTests.Start(licencePoints: 10, points: ("5", 3));
        // The handlers fill these in. Only the points message is awaited; the infraction is
        // expected to have arrived by then.
        InfractionNetMessage infraction = null;
        InfractionPointsNetMessage points = null;
        Join((NetMessageType.INFRACTION, m => infraction = m.ReadMessage<InfractionNetMessage>()),
            (NetMessageType.INFRACTION_POINTS, m => points = m.ReadMessage<InfractionPointsNetMessage>()));

        sim.StartDriving();
        // Axis 26 is held at 1 from here until the points message arrives.
        ReInput.SetAxis(26, 1f);
        RunUntil(() => points != null);

        // Infraction 5 counts against Security with 3 points, so the security total goes from the
        // exercise's 10 down to 7.
        Assert.Equal((5, (int)Category.Security, "Infraction_SpeedLimit", 3), (infraction.Data.infractionId, infraction.Data.categoryId, infraction.Data.locution, infraction.Data.points));
        Assert.Equal(7, points.SecurityPoints);
    }

    [Fact]
    public void TheInstructorsInfractionServiceTellsTheTraineesFaultsAndPoints()
    {
        // Instructor mode. Loopback delivers the messages to this station's own handlers, which
        // pass them on to the infraction service's subscribers.
        var sim = Simulation.Start(("Configuration_SimulatorMode", "Instructor"));
        var infractions = sim.Resolve<IInfractionService>();
        var heard = new List<InfractionEventData>();
        var totals = new List<InfractionPointsData>();
        infractions.SubscribeAnyInfraction(heard.Add);
        infractions.SubscribeInfractionPoints(totals.Add);
        var fault = new InfractionNetMessage();
        fault.AddData(5, (int)Category.Security, "Infraction_SpeedLimit", 12.5f, 3);

        NetworkMessageTests.Loopback<InfractionNetMessage>(sim, NetMessageType.INFRACTION, fault);
        NetworkMessageTests.Loopback<InfractionPointsNetMessage>(sim, NetMessageType.INFRACTION_POINTS, new InfractionPointsNetMessage(7, 10));

        // Message id 5 arrives as StartInfractions.SpeedLimitId, keeping its category, its time of
        // 12.5 and its 3 points. The service's count for that id becomes 1.
        Assert.Equal((StartInfractions.SpeedLimitId, Category.Security, 12.5f, 3), (heard.Single().Id, heard.Single().Category, heard.Single().Time, heard.Single().Points));
        Assert.Equal(1, infractions.Count(StartInfractions.SpeedLimitId));
        // The points message's two values, 7 and 10, become the current security and efficiency
        // points.
        Assert.Equal((7, 10), (totals.Single().CurrentSecurityPoints, totals.Single().CurrentEfficiencyPoints));
    }

    [Fact]
    public void AnInstructorStartedWithNoTraineeWaitsForItsPivots()
    {
        var sim = Simulation.Start(("Configuration_SimulatorMode", "Instructor"));
        // With no trainee to reach, fifty frames pass. The log reports port 0, and neither the
        // camera service nor the orchestrator becomes ready.
        EngineHost.RunFrames(50);

        Assert.Contains("No simulation at 127.0.0.1:0: this station waits for the trainee's station", sim.Log);
        Assert.False(sim.Resolve<IAWSPIPOCameraService>().IsServiceReady);
        Assert.False(sim.Resolve<IOrchestrator>().OrchestratorReady);
    }
}
