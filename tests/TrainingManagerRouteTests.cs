// Training manager: the exercise's route step, as the step manager runs it for an exercise whose user route has points.
using System.Linq;
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Zenject;

/// <summary>
/// Runs the ConeSlalom exercise with driving started and checks what the route step does as the car
/// follows or leaves the user route. Input axes are set to move and steer the car, and RunUntil
/// advances frames until an expected log line appears. The second test changes the exercise through
/// the extra bindings hook before start, giving it a turning route and two spawn points.
/// </summary>
public class TrainingManagerRouteTests
{
    private static Vector3 CarPosition(Simulation sim) => sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleTransform.Position;

    private static void RunUntil(Simulation sim, string line, int frames)
    {
        // Stops at the first log line that starts with the text, or after the given number of
        // frames if none comes.
        for (int i = 0; i < frames && !sim.Log.Any(l => l.StartsWith(line)); i++) EngineHost.RunFrames(1);
    }

    [Fact]
    public void TheRouteStepTakesTheCarBackOnItsRouteWhenItLeavesItAndCompletesTheRouteAtItsEnd()
    {
        var sim = Simulation.Start(("Configuration_Exercise", "ConeSlalom"));
        Assert.NotNull(sim.Resolve<TrainingManagerSceneService>().GetStep<RouteTMStep>());
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(125);
        // Axis 28 is held until the step reports leaving the route, then released.
        Rewired.ReInput.SetAxis(28, 1f);
        RunUntil(sim, "Route UserRoute: out of the route", 50);
        Rewired.ReInput.SetAxis(28, 0f);
        Assert.Contains("[GUI] DefaultBlockSmallPopupPrefab: tm_out_of_route", sim.Log);
        // PopupSeconds divided by 0.02 gives the popup's length in frames, and one more frame lets
        // the car be put back.
        EngineHost.RunFrames((int)(OutOfRouteManager.PopupSeconds / 0.02f) + 1);
        var back = CarPosition(sim);
        Assert.Equal(0f, back.x, 2);
        Assert.InRange(back.z, 5f, 20f);

        RunUntil(sim, "[GUI] tm_route_completed", 600);
        EngineHost.RunFrames(100);
        Assert.True(CarPosition(sim).z > 130f);
        // For route lines, Substring(17, 14) skips the 17 characters of "Route UserRoute: " and
        // keeps 14, such as "point 1 passed".
        Assert.Equal(new[] { "[GUI] tm_route_straight_on 30 m", "point 1 passed", "[GUI] tm_route_end 30 m", "point 2 passed", "[GUI] tm_route_completed" },
            sim.Log.Where(l => l.StartsWith("[GUI] tm_route") || l.Contains(" passed at ")).Select(l => l.StartsWith("Route") ? l.Substring(17, 14) : l));
        Assert.Single(sim.Log, l => l.Contains("out of the route"));
    }

    [Fact]
    public void ATurnIsAnnouncedAndACarOffTheRouteIsTakenBackToTheExercisesNearestSpawnPoint()
    {
        SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var exercise = container.Resolve<IContextService>().CurrentExerciseConfiguration.TrainingManagerExercise;
            // Three points make a left turn 20 m ahead.
            exercise.Routes.UserVehicle.Points = new[] { Vector3.zero, new Vector3(0, 0, 20), new Vector3(-20, 0, 20) }.Select(p => new RoutePoint { position = p }).ToList();
            exercise.AddSpawnPoint(new TrainingManager.TMSpawnPoint { Id = 1, Position = new Vector3(0, 0, 5), Enabled = true });
            // The point at z 1 is disabled; the car is expected back at the enabled one at z 5.
            exercise.AddSpawnPoint(new TrainingManager.TMSpawnPoint { Id = 2, Position = new Vector3(0, 0, 1), Enabled = false });
        };
        var sim = Simulation.Start(("Configuration_Exercise", "ConeSlalom"));
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        RunUntil(sim, "Route UserRoute: out of the route", 400);
        Assert.Contains("[GUI] tm_route_turn_left 20 m", sim.Log);
        EngineHost.RunFrames((int)(OutOfRouteManager.PopupSeconds / 0.02f) + 1);
        Assert.Equal("User vehicle spawned at (0.00, 0.00, 5.00)", sim.Log.Last(l => l.StartsWith("User vehicle spawned")));
    }
}
