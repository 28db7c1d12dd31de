/*
 * Runs the route part of a training exercise as a training manager step: when the user vehicle
 * route has points it builds managers that watch the user vehicle against that route and give
 * instructions, and when traffic routes exist it builds a TrafficRouteManager. The step manager
 * injects the services, then calls InitializeInScene, Update every frame and FinalizeInScene.
 * TrafficRouteManager keeps one Spawner per traffic route, looked up by route name, and each
 * Spawner spawns traffic vehicles at the route's first point through coroutines and attaches a
 * TrafficRouteFollower to drive them. A per-spawner playToken counter is bumped on every stop,
 * which lets pending coroutines notice that they were cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MojoSharp.SmartObjects;
using MojoSharp.Machine;
using RouteCreator;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Locutions;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class RouteTMStep : BaseTrainingManagerStep
    {
        /// <summary>
        /// Fields marked Inject start null and are filled by the container before InitializeInScene
        /// runs.
        /// </summary>
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService = null;
        [Inject]
        private IVehicleSpawnerService vehicleSpawner = null;
        [Inject]
        private IGlobalLocutionService locutionService = null;
        [Inject]
        private IGUIService guiService = null;
        [Inject]
        private ITrafficService trafficeService = null;
        [Inject]
        private ILocalizationService localizationService = null;
        [Inject]
        private ICoroutineService coroutineService = null;

        /// <summary>
        /// Each of these stays null when the exercise lacks the kind of route it needs.
        /// </summary>
        OutOfRouteManager outOfRouteManager;
        InstructionsManager instructionsManager;
        TrafficRouteManager trafficeRouteManager;

        /// <summary>
        /// Sort key the step manager uses when building its step list.
        /// </summary>
        public override int GetOrder()
        {
            return 1;
        }

        /// <summary>
        /// The step is created only when the user vehicle route has points or there is at least one
        /// traffic route.
        /// </summary>
        public override bool ShouldAddStep(IExerciseConfiguration exerciseConfiguration)
        {
            RouteCreator.Routes routes = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Routes;

            RouteCreator.Route route = routes.userVehicle;
            return route.HasPoints || routes.HasTrafficRoutes;
        }

        public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            RouteCreator.Routes routes = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Routes;
            RouteCreator.Route route = routes.userVehicle;
            if (route.HasPoints)
            {
                // Both user route managers share the main vehicle's interior transform, which is
                // read once here.
                VehicleDynamics.IVehicleTransform userTransform = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleTransform>();
                outOfRouteManager = new OutOfRouteManager(
                    route,
                    userTransform,
                    vehicleSpawner,
                    exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise,
                    guiService,
                    localizationService,
                    coroutineService
                );
                instructionsManager = new InstructionsManager(
                    route,
                    vehicleService,
                    userTransform,
                    locutionService,
                    guiService,
                    localizationService
                );
            }
            // Traffic routes do not depend on the user route, so an exercise can have traffic
            // only.
            if (routes.HasTrafficRoutes)
            {
                trafficeRouteManager = new TrafficRouteManager(routes.GetTrafficRoutes(), trafficeService, coroutineService);
            }
        }

        /// <summary>
        /// Requires traffic routes at initialization, or trafficeRouteManager is null; an unknown
        /// name makes GetSpawner throw.
        /// </summary>
        public void PlayTrafficRoute(string routeName)
        {
            trafficeRouteManager.Play(routeName);
        }

        public void StopTrafficRoute(string routeName)
        {
            trafficeRouteManager.Stop(routeName);
        }

        public override void Update()
        {
            // While the main vehicle is spawning, the user route managers are skipped for the
            // whole frame.
            if (vehicleService.IsSpawning) return;

            if (outOfRouteManager != null) outOfRouteManager.Update();
            if (instructionsManager != null)
                instructionsManager.Update();
        }

        public override void FinalizeInScene()
        {
            if (instructionsManager != null)
                instructionsManager.Finish();

            // Finishing traffic removes every spawned vehicle and drops the spawners.
            if (trafficeRouteManager != null)
                trafficeRouteManager.Finish();
        }
    }


    public class TrafficRouteManager
    {
        Spawner[] spawners;
        public TrafficRouteManager(IList<Route> routes, ITrafficService trafficService, ICoroutineService coroutineService)
        {
            // All spawners share the same traffic and coroutine services.
            spawners = routes.Select(r => new Spawner(r, trafficService, coroutineService)).ToArray();
        }

        public void Play(string routeName)
        {
            Spawner spawner = GetSpawner(routeName);
            spawner.Play();
        }

        public void Stop(string routeName)
        {
            Spawner spawner = GetSpawner(routeName);
            // Removes that route's vehicles and cancels pending spawns through the token; Play can
            // be called again afterwards because _Play copies the new token.
            spawner.StopAndRemoveAllVehicles();
        }

        private Spawner GetSpawner(string routeName)
        {
            // First throws InvalidOperationException when no spawner has that name; with duplicate
            // names the first route wins.
            return spawners.First(spawner => spawner.RouteName == routeName);
        }

        public void Finish()
        {
            foreach (Spawner spawner in spawners)
            {
                spawner.Finish();
            }
            // After Finish there are no spawners, so Play and Stop can no longer be used.
            spawners = null;
        }

        /// <summary>
        /// Owns the vehicles of one route; playToken is a cancellation stamp that coroutines copy
        /// when they start, and they stop working once it differs.
        /// </summary>
        class Spawner
        {
            readonly Route route;
            readonly ITrafficService trafficService;
            /// <summary>
            /// Lane table taken once from the traffic manager and passed to every follower this
            /// spawner starts.
            /// </summary>
            readonly TSLaneInfo[] lanes;
            readonly ICoroutineService coroutineService;
            List<Traffic.TrafficRouteFollower> playingVehicles;
            int playToken;

            public string RouteName { get { return route.info.name; } }

            public Spawner(Route route, ITrafficService trafficService, ICoroutineService coroutineService)
            {
                this.route = route;
                this.trafficService = trafficService;
                this.lanes = this.trafficService.TsMainManager.lanes;
                this.coroutineService = coroutineService;
                this.playingVehicles = new List<Traffic.TrafficRouteFollower>();
            }

            public void Play()
            {
                StartCoroutine(_Play());
            }

            /// <summary>
            /// An amount of 0 spawns a single vehicle. Any other amount spawns vehicles until the route is stopped,
            /// waiting for each spawn to finish and then 'frecuency' seconds before the next one.
            /// </summary>
            IEnumerator<float> _Play()
            {
                // StopAndRemoveAllVehicles increments playToken, so this copy ends the loop at its
                // next check; a spawn already under way is handed back by _CreateAVehicleAndPlay.
                int token = playToken;
                // play only one
                if (route.info.amount == 0)
                {
                    // In single-vehicle mode the spawn is not awaited and _Play ends right away.
                    StartCoroutine(_CreateAVehicleAndPlay());
                }
                else // play amount and at a speed.
                {
                    // Stopping the route removes the vehicles and ends this loop.
                    while (token == playToken)
                    {
                        // Spawns in one loop never overlap; with frecuency 5, each new spawn
                        // starts about 5 seconds after the previous one finished.
                        yield return WaitUntilDone(_CreateAVehicleAndPlay());
                        yield return CoroutineUtils.WaitForSeconds(route.info.frecuency);
                    }
                }
            }

            /// <summary>
            /// Fire-and-forget spawn, used by loop type 2 to replace a vehicle that finished its
            /// route.
            /// </summary>
            void CreateAVehicleAndPlay()
            {
                coroutineService.StartCoroutine(this, _CreateAVehicleAndPlay());
            }

            IEnumerator<float> _CreateAVehicleAndPlay()
            {
                // The token is taken before the asynchronous spawn, so a stop that happens during
                // it is detected afterwards.
                int token = playToken;
                // create a vehicle
                CoroutineResult<TSTrafficAI> coroutineResult = new CoroutineResult<TSTrafficAI>();
                yield return WaitUntilDone(_Create(coroutineResult));
                TSTrafficAI trafficVehicle = coroutineResult.result;
                // If the route was stopped while spawning, the new vehicle goes back to the
                // traffic service and never enters playingVehicles.
                if (token != playToken)
                {
                    trafficService.ReleaseTrafficEntity(trafficVehicle);
                    yield break;
                }

                // set route, subscribe to complete and play
                Traffic.TrafficRouteFollower playingVehicle = trafficVehicle.gameObject.AddComponent<Traffic.TrafficRouteFollower>();
                // The handler decides by loop type what happens when the follower reaches the end
                // of the route.
                playingVehicle.onRouteCompleted += RouteCompletedHandler;
                playingVehicle.Play(route, lanes);

                // Tracking the follower here is what lets stop and finish remove it later.
                playingVehicles.Add(playingVehicle);
            }

            IEnumerator<float> _Create(CoroutineResult<TSTrafficAI> coroutineResult)
            {
                // Each spawn draws its vehicle kind from route.info.vehicleType.RandomPick and
                // casts it to a factory id.
                VehicleFactory.TrafficVehicleInfo.Id pickedVehicle = PickRandom();
                // Vehicles start at the route's first point, on its lane and point ids, with the
                // route's initial rotation, so the route needs at least one point.
                RoutePoint firstPoint = route[0];
                Vector3 initialPosition = firstPoint.position;
                Quaternion initialRotation = route.InitialRotation();
                int initialLaneId = firstPoint.laneId;
                int initialPointId = firstPoint.pointId;

                // The spawned entity comes back through coroutineResult, which the caller reads
                // once this finishes.
                yield return WaitUntilDone(trafficService.SpawnTrafficEntity(pickedVehicle, initialPosition, initialRotation, initialLaneId, initialPointId, coroutineResult));

            }

            VehicleFactory.TrafficVehicleInfo.Id PickRandom()
            {
                return (VehicleFactory.TrafficVehicleInfo.Id)route.info.vehicleType.RandomPick();
            }

            /// <summary>
            /// Loop type 0 removes the vehicle; 1 stops it in place but keeps it tracked, so a
            /// later stop or finish still removes it; 2 removes it and spawns a fresh one from the
            /// start. Any other value leaves the follower running and subscribed.
            /// </summary>
            void RouteCompletedHandler(Traffic.TrafficRouteFollower follower)
            {
                //*************************************** PARAR EN EL ÚLTIMO PUNTO Y DESPARECER ***************************************
                if (route.info.loopType == 0)
                {
                    StopAndRemove(follower);
                }

                //*************************************** PARAR EN EL ÚLTIMO PUNTO Y QUEDARSE ***************************************
                if (route.info.loopType == 1)
                {
                    Stop(follower);
                }

                //*************************************** REINICIAR LA RUTA Y DESPARECER; NUEVA RUTA NUEVO COCHE***************************************
                if (route.info.loopType == 2)
                {
                    StopAndRemove(follower);
                    CreateAVehicleAndPlay();
                }

            }

            /// <summary>
            /// Unsubscribes first, then destroys only the follower component and returns the
            /// vehicle entity to the traffic service.
            /// </summary>
            void StopAndRemove(Traffic.TrafficRouteFollower playingVehicle)
            {
                if (playingVehicle == null) return;

                playingVehicle.onRouteCompleted -= RouteCompletedHandler;
                playingVehicles.Remove(playingVehicle);

                // Read before Destroy; the TSTrafficAI sits on the same GameObject as the
                // follower.
                TSTrafficAI trafficAI = playingVehicle.GetComponent<TSTrafficAI>();
                UnityEngine.Object.Destroy(playingVehicle);
                trafficService.ReleaseTrafficEntity(trafficAI);
            }

            /// <summary>
            /// The vehicle stays in playingVehicles and in the scene until something removes it.
            /// </summary>
            void Stop(Traffic.TrafficRouteFollower playingVehicle)
            {
                if (playingVehicle == null) return;

                playingVehicle.onRouteCompleted -= RouteCompletedHandler;
                playingVehicle.Stop();
            }

            public void Finish()
            {
                StopAndRemoveAllVehicles();
                playingVehicles.Clear();
                playingVehicles = null;
            }

            public void StopAndRemoveAllVehicles()
            {
                // The increment comes first, so the play loop and any spawn still in progress are
                // cancelled before vehicles are removed.
                playToken++;
                // Iterates over a copy because StopAndRemove removes entries from playingVehicles.
                foreach (Traffic.TrafficRouteFollower playingVehicle in playingVehicles.ToArray())
                {
                    StopAndRemove(playingVehicle);
                }
            }

            /// <summary>
            /// Starts the operation owned by this spawner and returns the value to yield, so the
            /// calling coroutine resumes when the operation ends.
            /// </summary>
            float WaitUntilDone(IEnumerator<float> operation)
            {
                return coroutineService.WaitUntilDone(this, StartCoroutine(operation));
            }

            IEnumerator<float> StartCoroutine(IEnumerator<float> operation)
            {
                return coroutineService.StartCoroutine(this, operation);
            }
        }
    }
}
