// Bus-stop selection for boarding and the passenger FSM actions: the scene's passenger factory, a bus's places and a stop.
using System;
using System.Collections.Generic;
using System.Reflection;
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using TellaDor.Services.Passengers.FSM;
using TellaDor.Services.Passengers.Managers;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Pose = TellaDor.Services.Passengers.Pose;

public class PassengerTests
{
    /// <summary>The bus's perception as its bus-stop sensor reports the stops (that sensor is not built).</summary>
    public class BusStopPerception : MonoBehaviour, IVehiclePerceptionController
    {
        /// <summary>
        /// Events with empty accessors drop every handler, so they never fire. The properties
        /// report no roof, no railway, no power lines and no sensors triggered.
        /// </summary>
        public event Action<bool> OnCeilingChanged { add { } remove { } }
        public event Action OnConeCollision { add { } remove { } }
        public event Action OnStopTriggerEnterFromRightAngle { add { } remove { } }
        public event Action OnStopTriggerExit { add { } remove { } }
        public bool IsRoofed => false;
        public bool InARailway => false;
        public bool HasPowerLineEntities => false;
        public event Action<bool> OnParkingSensorActivated { add { } remove { } }
        public event Action<bool> OnExpansionJointSensorActivated { add { } remove { } }
        public bool IsParkingSensorActivated => false;
        /// <summary>
        /// Nothing is in the parking sensor, so the distance it reports is infinite.
        /// </summary>
        public float DistanceDetectedInParkingSensor => float.PositiveInfinity;
        public bool IsParkingSensorEnabled => false;
        public bool IsEntityInParkingSensor => false;
        public int ParkingSensorDistanceComparer => 0;
        public bool IsEntityInBlindSpotOnTheLeft => false;
        public bool IsEntityInBlindSpotOnTheRight => false;
        public bool HasEntitiesOfTypesAround(List<Tags> tags, Vector2 angles, float maxDistance, float maxVisibleDistance, float minSeconds = 0f) => false;
        /// <summary>
        /// The three bus stop events hold real handlers and are raised only through Detect, Near
        /// and Miss.
        /// </summary>
        public event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        public event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        public event Action<BusStopPassengersDescriptor> OnBusStopNearby;
        public BusStopPassengersDescriptor GetNextBusStopEntity { get; set; }
        public bool HasBusStopEntities => GetNextBusStopEntity != null;

        /// <summary>
        /// Detect sets the next stop before raising its event, and Miss clears it before raising,
        /// so handlers already see the new value of GetNextBusStopEntity.
        /// </summary>
        public void Detect(BusStopPassengersDescriptor stop) { GetNextBusStopEntity = stop; OnBusStopDetected?.Invoke(stop); }
        public void Near(BusStopPassengersDescriptor stop) => OnBusStopNearby?.Invoke(stop);
        public void Miss(BusStopPassengersDescriptor stop) { GetNextBusStopEntity = null; OnBusStopMissing?.Invoke(stop); }
    }

    /// <summary>The scene's passenger factory as the bus scene holds it: the passenger logic (with its FSM) and the models to load.</summary>
    private static Simulation StartWithPassengers(FsmState[] logicStates, params string[] models) => Simulation.Start(() =>
    {
        // Each model prefab gets an Animator and is registered as the model name plus .prefab. The
        // factory loads these under the names in _passengerNames.
        foreach (var model in models)
        {
            var prefab = new GameObject(model);
            prefab.AddComponent<Animator>();
            Resources.Register(model + ".prefab", prefab);
        }
        var logic = new GameObject("PassengerLogic");
        logic.AddComponent<Passenger>();
        logic.AddComponent<PassengerAnimationController>();
        logic.SetActive(false);
        var fsm = logic.AddComponent<PlayMakerFSM>().Fsm;
        fsm.AddState("Idle");
        // Each state gets a global transition named after it, so sending that name reaches the
        // state from anywhere. Idle is added before them.
        foreach (var state in logicStates) { fsm.States.Add(state); fsm.GlobalTransitions.Add(new FsmTransition { EventName = state.Name, ToState = state.Name }); }
        // The FSM actions find these variables by name, so the names must match the ones used in
        // BoardState and Board.
        foreach (var name in new[] { "placeManager", "place", "self", "passenger", "animator" }) fsm.Variables.Add<FsmObject>(name);
        fsm.Variables.Add<FsmEnum>("pose");
        fsm.Variables.Add<FsmVector3>("target");
        var scenePrefab = new GameObject("PassengerFactoryService");
        var service = scenePrefab.AddComponent<PassengerFactoryService>();
        // Machines.Set fills the factory's commonLogic and handicappedLogic fields, and both get
        // the same logic.
        Machines.Set(service, "commonLogic", logic.GetComponent<Passenger>());
        Machines.Set(service, "handicappedLogic", logic.GetComponent<Passenger>());
        service._passengerNames = new List<string>(models);
        // The factory is bound as a single instance taken from a new copy of the scene prefab.
        // Binding it to its interfaces and to itself lets tests resolve both
        // IPassengerFactoryService and PassengerFactoryService.
        Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
            container.BindInterfacesAndSelfTo<PassengerFactoryService>().FromComponentInNewPrefab(scenePrefab).AsSingle();
    });

    private static Place Seat(Transform bus, Pose pose, Vector3 position)
    {
        // Makes a Place named after its pose, at a local position inside the bus.
        var place = new GameObject(pose + "Place").AddComponent<Place>();
        place.Pose = pose;
        place.transform.SetParent(bus, false);
        place.transform.localPosition = position;
        return place;
    }

    private static PlayMakerFSM Board(IPassenger passenger, PlaceManager bus)
    {
        // Points the FSM's object variables at the bus and the passenger. It runs one frame before
        // sending Board and returns the FSM for further events.
        var fsm = ((Passenger)passenger).GetComponent<PlayMakerFSM>();
        fsm.Fsm.Variables.GetFsmObject("placeManager").Value = bus;
        fsm.Fsm.Variables.GetFsmObject("self").Value = (Passenger)passenger;
        fsm.Fsm.Variables.GetFsmObject("passenger").Value = (Passenger)passenger;
        fsm.Fsm.Variables.GetFsmObject("animator").Value = ((Passenger)passenger).GetComponent<PassengerAnimationController>();
        EngineHost.RunFrames(1);
        fsm.SendEvent("Board");
        return fsm;
    }

    /// <summary>
    /// GetPlace chooses a place by option and writes its place, pose and target position into the
    /// named variables. ReservePlace then reserves that place for the passenger, and the animator's
    /// AscendingStairs bool is set.
    /// </summary>
    private static FsmState BoardState(int option, string name = "Board") => new FsmState
    {
        Name = name,
        Actions =
        {
            new GetPlace { option = option, origin = new FsmObject { Name = "self" }, placeManager = new FsmObject { Name = "placeManager" },
                place = new FsmObject { Name = "place" }, pose = new FsmEnum { Name = "pose" }, targetPosition = new FsmVector3 { Name = "target" }, targetRotation = new FsmQuaternion() },
            new ReservePlace { passenger = new FsmObject { Name = "passenger" }, place = new FsmObject { Name = "place" }, reserve = new FsmBool { Value = true } },
            new SetPassengerAnimatorBool { animatorController = new FsmObject { Name = "animator" }, parameter = PassengerAnimationController.PassengerParameter.AscendingStairs, value = new FsmBool { Value = true } },
        }
    };

    [Fact]
    public void BoardingPassengerReservesTheBetterPlaceThroughItsFsm()
    {
        // Option 0 reserves the seated place at z 6 over the standing one at z 1. The FSM's place,
        // pose and target all follow that seat.
        var sim = StartWithPassengers(new[] { BoardState(0) }, "Woman");
        var factory = sim.Resolve<PassengerFactoryService>();
        Assert.True(factory.IsServiceReady);
        var bus = new GameObject("Bus").AddComponent<PlaceManager>();
        Seat(bus.transform, Pose.Standing, new Vector3(0, 0, 1));
        var seat = Seat(bus.transform, Pose.Seated, new Vector3(0, 0, 6));

        var passenger = factory.AcquirePassenger(PassengerType.Common);
        var fsm = Board(passenger, bus);

        Assert.Same(passenger, seat.ReservedBy);
        Assert.Same(seat, fsm.Fsm.Variables.GetFsmObject("place").Value);
        Assert.Equal(Pose.Seated, ((FsmEnum)fsm.Fsm.Variables.Find("pose")).Value);
        Assert.Equal(seat.transform.position, ((FsmVector3)fsm.Fsm.Variables.Find("target")).Value);
        Assert.True(((Passenger)passenger).GetComponentInChildren<Animator>().GetBool("AscendingStairs"));
        // The loaded Woman model sits under the passenger with its PassengerDescriptor.
        Assert.Equal("Woman", ((Passenger)passenger).GetComponentInChildren<PassengerDescriptor>().name.RemoveCloneSuffix());
    }

    [Fact]
    public void BusStopNearAndSelectedGetsItsAreaAndReportsTheStop()
    {
        var sim = StartWithPassengers(new FsmState[0], "Woman");
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle;
        // The vehicle's perception controllers are destroyed, so BusStopPerception is the only one
        // left reporting stops.
        foreach (var piece in ((Component)vehicle).GetComponentsInChildren<Perception.VehiclePerceptionController>(true)) UnityEngine.Object.DestroyImmediate(piece);
        var perception = ((Component)vehicle).gameObject.AddComponent<BusStopPerception>();
        var stop = new GameObject("BusStop").AddComponent<BusStopPassengersDescriptor>();
        stop.busStopCollider = new GameObject("Area").transform;
        stop.busStopCollider.SetParent(stop.transform, false);
        // The trigger box is the vehicle size plus this margin. A vehicle of size (2.5, 3, 12)
        // would give a box of (3.5, 3, 14), whose bounds center is (-1.75, 1.5, -7).
        stop.marginBusStopArea = new Vector3(1, 0, 2);
        var waiting = new GameObject("Waiting").AddComponent<PlaceDescriptor>();
        stop.boardPassengers.Add(waiting);
        stop.unboardPassengers.Add(new GameObject("Off").AddComponent<PlaceDescriptor>());
        var passenger = sim.Resolve<IPassengerFactoryService>().AcquirePropPassenger(PassengerType.Common);
        // The prop passenger waits under a holder inside the board place. Finish deactivates it.
        passenger.transform.SetParent(new GameObject("Holder").transform, false);
        passenger.transform.parent.SetParent(waiting.transform, false);
        var manager = sim.Container.InstantiateComponentOnNewGameObject<BusStopManager>();
        var selected = new List<BusStopPassengersDescriptor>();
        var nearby = new List<BusStopPassengersDescriptor>();
        manager.OnBusStopSelected += selected.Add;
        manager.OnBusStopNearby += nearby.Add;

        // Init, then Detect, two updates and Near. Between them, OnBusStopSelected and
        // OnBusStopNearby fire exactly once each for the stop.
        manager.Init();
        perception.Detect(stop);
        manager.OnUpdate();
        manager.OnUpdate();
        perception.Near(stop);

        var area = stop.busStopCollider.GetComponent<BoxCollider>();
        Assert.Equal(vehicle.Dynamics.VehicleSizeQuery.Size + stop.marginBusStopArea, area.size);
        Assert.True(area.isTrigger);
        Assert.Equal(new Vector3(-area.size.x / 2, area.size.y / 2, -area.size.z / 2), stop.busStopBounds.center);
        Assert.True(stop.busStopCollider.GetComponent<MultiTag>().ContainsTag(Tags.BusStop));
        Assert.NotNull(stop.busStopCollider.GetComponent<RigidBodyObservable>());
        Assert.Equal(new[] { stop }, selected);
        Assert.Equal(new[] { stop }, nearby);
        Assert.Same(stop, manager.GetNextBusStop());

        // Miss followed by Finish leaves the manager with no next stop.
        perception.Miss(stop);
        manager.Finish();
        Assert.Null(manager.GetNextBusStop());
        Assert.False(passenger.gameObject.activeSelf);
    }

    [Fact]
    public void PlacesGoByPoseOrDistanceAndAreGivenBack()
    {
        // Leave runs ReservePlace with reserve false, which frees the passenger's place.
        var leave = new FsmState { Name = "Leave", Actions = { new ReservePlace { passenger = new FsmObject { Name = "passenger" }, place = new FsmObject { Name = "place" }, reserve = new FsmBool() } } };
        var sim = StartWithPassengers(new[] { BoardState(0), leave, BoardState(1, "Closest"), BoardState(7, "Odd") }, "Woman");
        var bus = new GameObject("Bus").AddComponent<PlaceManager>();
        var standing = Seat(bus.transform, Pose.Standing, new Vector3(0, 0, 1));
        var seat = Seat(bus.transform, Pose.Seated, new Vector3(0, 0, 6));
        var passenger = sim.Resolve<PassengerFactoryService>().AcquirePassenger(PassengerType.Common);
        var fsm = Board(passenger, bus);
        Assert.Same(passenger, seat.ReservedBy);

        fsm.SendEvent("Leave");
        Assert.True(seat.IsFree);
        // Option 1 reserves the standing place at z 1 and leaves the seat free.
        fsm.SendEvent("Closest");
        Assert.Same(passenger, standing.ReservedBy);
        Assert.True(seat.IsFree);
        // GetPlace does not accept option 7, and the exception comes out of SendEvent.
        Assert.Throws<ArgumentOutOfRangeException>(() => fsm.SendEvent("Odd"));
    }

    [Fact]
    public void BusStopManagerLeavesASceneWithoutStopsAndReportsStopsWithoutPositions()
    {
        // With no bus stops in the scene, the manager destroys itself within a frame. The == null
        // check uses Unity's comparison for destroyed objects.
        var sim = StartWithPassengers(new FsmState[0]);
        var manager = sim.Container.InstantiateComponentOnNewGameObject<BusStopManager>();
        manager.Init();
        EngineHost.RunFrames(1);
        Assert.True(manager == null);

        foreach (var piece in ((Component)sim.Resolve<IVehicleService>().MainVehicle).GetComponentsInChildren<Perception.VehiclePerceptionController>(true)) UnityEngine.Object.DestroyImmediate(piece);
        ((Component)sim.Resolve<IVehicleService>().MainVehicle).gameObject.AddComponent<BusStopPerception>();
        // A stop with no board places and no unboard places logs one message for each list.
        var stop = new GameObject("BusStop").AddComponent<BusStopPassengersDescriptor>();
        stop.busStopCollider = new GameObject("Area").transform;
        sim.Container.InstantiateComponentOnNewGameObject<BusStopManager>().Init();
        Assert.Contains("Bus stop with undefined positions for board passengers", sim.Log);
        Assert.Contains("Bus stop with undefined positions for unboard passengers", sim.Log);
    }
}

public class BusStopTests
{
    /// <summary>
    /// Sets axis 0 to 0 and axis 26 to throttle for the given number of frames. It then sets axis
    /// 26 to 0 and axis 0 to 1, and runs 120 more frames.
    /// </summary>
    private static void Drive(float throttle, int frames)
    {
        Rewired.ReInput.SetAxis(0, 0f);
        Rewired.ReInput.SetAxis(26, throttle);
        EngineHost.RunFrames(frames);
        Rewired.ReInput.SetAxis(26, 0f);
        Rewired.ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(120);
    }

    /// <summary>
    /// One press of button 122 held for two frames, then a release held for two frames. The test
    /// calls it in pairs around each stop.
    /// </summary>
    private static void ToggleMainDoor()
    {
        Rewired.ReInput.SetButton(122, true);
        EngineHost.RunFrames(2);
        Rewired.ReInput.SetButton(122, false);
        EngineHost.RunFrames(2);
    }

    [Fact]
    public void TheBusTakesOnTheWaitingPassengersAtItsStopWithADoorOpenAndTheyGetOffAtTheNext()
    {
        // The bus scene has two stops, and every board place at each stop has a waiting passenger.
        var sim = Simulation.Start(("VEHICLE_TYPE", "Bus"));
        EngineHost.RunFrames(3);
        var bus = sim.Resolve<IVehicleService>().MainVehicle;
        var load = bus.Dynamics.GetInteriorComponent<ICargo>();
        var stops = UnityEngine.Object.FindObjectsOfType<BusStopPassengersDescriptor>();
        Assert.Equal(2, stops.Length);
        Assert.All(stops, stop => Assert.All(stop.boardPassengers, place => Assert.NotNull(place.GetComponentInChildren<PassengerDescriptor>())));
        Assert.Contains("Bus stop selected: BusStop1", sim.Log);
        sim.StartDriving();
        // After 465 frames at full throttle the bus is at BusStop1, still empty until the door
        // button is used.
        Drive(1f, 465);
        Assert.Equal(0f, load.FillLevel());
        ToggleMainDoor();
        Assert.Contains("Bus stop [BusStop1]: 2 passengers boarded, 0 alighted, 2 on board", sim.Log);
        // Fill level is passengers times PassengerMass over Payload. With a mass of 75 and a
        // payload of 1500, two passengers give 0.1.
        Assert.Equal(2 * BusPassengers.PassengerMass / load.Payload, load.FillLevel(), 4);

        ToggleMainDoor();
        // After 925 frames at half throttle, BusStop2 is reported nearby with a stop requested.
        // There 2 passengers alight and 2 board, leaving 2 on board.
        Drive(0.5f, 925);
        Assert.Contains("Bus stop nearby: BusStop2", sim.Log);
        Assert.True(bus.GetComponentInVehicle<IBusPassengers>().AnyStopRequest());
        ToggleMainDoor();
        Assert.Contains("Bus stop [BusStop2]: 2 passengers boarded, 2 alighted, 2 on board", sim.Log);
        var stop2 = System.Array.Find(stops, stop => stop.name == "BusStop2");
        // Alighted passengers end up under the unboard places, and the stop request is cleared
        // afterwards.
        Assert.All(stop2.unboardPassengers, place => Assert.NotNull(place.GetComponentInChildren<PassengerDescriptor>()));
        Assert.False(bus.GetComponentInVehicle<IBusPassengers>().AnyStopRequest());
    }
}
