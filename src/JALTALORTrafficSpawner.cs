/*
 * Drives a fixed, externally supplied list of traffic vehicle objects over the lane network held
 * by the base spawner's manager, instead of letting the base class create cars on start.
 * InitializeMe stores the list and turns on per-frame work. AddCarsStart then places each vehicle
 * on a random lane point it can reserve, or parks it at unusedCarsPosition as a far car. Update
 * runs the base update and also retires the tracked emergency vehicles and the single overtaking
 * vehicle once they are more than 1.2 times the squared outer range from myPosition. OnDestroy
 * breaks the lane graph's references after the base teardown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using static TSNavigation;
using VehicleFactory;
using Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts;

public class JALTALORTrafficSpawner : TSTrafficSpawner
{
    DiContainer _container;
    List<GameObject> _vehiclestoSpawn;
    /// <summary>
    /// Gates Update: it becomes true at the end of InitializeMe and false in OnDestroy, so neither
    /// the base update nor the range checks run before the vehicle list and lanes are in place.
    /// </summary>
    bool _isReadyTrafficService = false;
    /// <summary>
    /// Parent that RemoveEmergencyVehicle moves retired emergency vehicles under; it stays null
    /// until set through EmergencyVehicleParent.
    /// </summary>
    Transform _emergencyVehiclesParent = null;
    /// <summary>
    /// Emergency vehicles registered through AddEmercencyVehicleToSpawned. They are not placed in
    /// trafficCars by this class, so CheckEmergencyVehiclesPosition and RemoveFirstEmergencyVehicle
    /// retire them.
    /// </summary>
    List<GameObject> _spawnedEmergencyVehicles = new List<GameObject>();
    /// <summary>
    /// Only one overtaking vehicle is tracked; a later AddOvertakingVehicleToSpawned call replaces
    /// both it and its pool.
    /// </summary>
    private GameObject _overtakingVehicle;
    private GameObject _entitiesPool;

    /// <summary>
    /// Zenject container used by InstantiateVehicle; while it is null, instantiation falls back to
    /// the base class.
    /// </summary>
    public DiContainer Container
    {
        set
        {
            _container = value;
        }
        get
        {
            return _container;
        }
    }

    public Transform EmergencyVehicleParent
    {
        get { return _emergencyVehiclesParent; }
        set { _emergencyVehiclesParent = value; }
    }

    protected override void OnEnable()
    {
        // Set before base.OnEnable so the base component sees that cars are added manually, not on
        // start.
        initializeOnStart = false;
        close = false;

        base.OnEnable();
    }

    protected override void OnDestroy()
    {
        // The base teardown runs first, while the arrays and lanes still exist; only afterwards
        // are they released.
        base.OnDestroy();
        trafficCars = null;
        trafficCarsTransform = null;
        trafficCarsFarIndexes = null;
        trafficCarsPositions = null;
        trafficVolumes = null;

        manager.vehicleTypePresets.Clear();
        manager.vehicleTypePresets = null;

        // Each lane's connectors, point connector links, points and middle points are dropped one
        // by one so the lane objects no longer hold one another; manager.lanes must still be
        // non-null here.
        for (int lane = 0; lane < manager.lanes.Length; lane++)
        {
            manager.lanes[lane].connectors = null;
            for (int point = 0; point < manager.lanes[lane].points.Length; point++)
            {
                for (int connector = 0; connector < manager.lanes[lane].points[point].otherConnectorsPoints.Length; connector++)
                {
                    manager.lanes[lane].points[point].otherConnectorsPoints[connector] = null;
                }
                manager.lanes[lane].points[point].otherConnectorsPoints = null;
            }
            manager.lanes[lane].points = null;
            manager.lanes[lane].middlePoints.Clear();
            manager.lanes[lane].middlePoints = null;
            manager.lanes[lane] = null;
        }
        manager.lanes = null;
        // Stops Update from calling base.Update against the released lanes.
        _isReadyTrafficService = false;
    }

    public void InitializeMe(List<GameObject> vehiclestoSpawn)
    {
        // Stored first because AddCarsStart sizes all traffic arrays from this list.
        _vehiclestoSpawn = vehiclestoSpawn;
        base.InitializeMe();
        // DestroyImmediate removes the parent object at once rather than at the end of the frame.
        DestroyImmediate(trafficCarsParent.gameObject);
        _isReadyTrafficService = true;
    }

    /// <summary>
    /// Copies every tuning value from the traffic setting, except the parking spot for unused cars,
    /// which comes from the scenery setting. Values read by AddCarsStart only affect the initial
    /// spawn if they are set before it runs.
    /// </summary>
    public void SetSettings(TrafficSetting trafficSetting, TellaDor.Services.SceneryService.BasicScenerySetting basicScenerySetting)
    {
        totalAmountOfCars = trafficSetting.totalAmountOfCars;
        amount = trafficSetting.amount;
        maxDistance = trafficSetting.maxDistance;
        offset = trafficSetting.offset;
        closerRange = trafficSetting.closerRange;
        refreshTime = trafficSetting.refreshTime;
        unusedCarsPosition = basicScenerySetting.unusedAssetsPosition;
        respawnIfUpSideDown = trafficSetting.respawnIfUpSideDown;
        respawnUpSideDownTime = trafficSetting.respawnUpSideDownTime;
        respawnAltitude = trafficSetting.respawnAltitude;
        disableMultiThreading = trafficSetting.disableMultiThreading;
        globalPointOffset = trafficSetting.globalPointOffset;
        carsCheckedPerFrame = trafficSetting.carsCheckedPerFrame;
        initialNotSpawningRadius = trafficSetting.initialNotSpawningRadius;
    }

    /// <summary>
    /// Places the car and runs component initialization only; the car is not added to trafficCars
    /// and gets no lane, waypoints or reservations.
    /// </summary>
    public void AddCarAtPositionWithRotation(JALTALORTrafficAI car, Vector3 position, Quaternion rotation)
    {
        car.transform.position = position;
        car.transform.rotation = rotation;
        GameObject carObject = car.gameObject;
        InitializeVehicle(ref carObject);
    }

    /// <summary>
    /// Places a car on lane laneindex at waypoint pointindex and enables it. The object is active
    /// only around InitializeVehicle; then the navigator is pointed at the lane's points with all
    /// connector state cleared.
    /// </summary>
    public void AddCarAtPositionWithRotation(TSTrafficAI car, Vector3 position, Quaternion rotation, int laneindex, int pointindex)
    {
        car.transform.position = position;
        car.transform.rotation = rotation;

        GameObject carObject = car.gameObject;

        TSTrafficAI ai = car;
        JALTALORTrafficNavigator trafficnavigator = carObject.GetComponent<JALTALORTrafficNavigator>();

        carObject.SetActive(true);
        InitializeVehicle(ref carObject);
        carObject.SetActive(false);
        trafficnavigator.lanes = manager.lanes;
        trafficnavigator.currentWaypoint = pointindex;
        trafficnavigator.currentLane = laneindex;
        trafficnavigator.currentWaypointOnCar = pointindex;
        trafficnavigator.previousWaypointSteer = pointindex;
        trafficnavigator.waypoints = manager.lanes[laneindex].points;
        trafficnavigator.wasTravelingOnConnector = false;
        trafficnavigator.travelingOnConector = false;
        trafficnavigator.lastLane = trafficnavigator.currentLane;
        trafficnavigator.lastWaypoints = trafficnavigator.waypoints;
        trafficnavigator.lastLaneIndex = laneindex;
        trafficnavigator.RelativeWaypointPosition = Vector3.zero;
        trafficnavigator.RelativeWaypointPositionOnCar = Vector3.zero;
        trafficnavigator.relativeWPosMagnitude = 0;
        trafficnavigator.selectedConnector = 0;
        trafficnavigator.lastSelectedConnector = null;
        trafficnavigator.starting = true;
        // The car targets the lower of the lane's speed limit and its own top speed; e.g. a lane
        // at 50 and a car at 40 gives 40.
        trafficnavigator.currentMaxSpeed = Mathf.Min(manager.lanes[laneindex].localizedMaxSpeed, ai.MaxCarSpeed);
        trafficnavigator.AddNextTrackToPath();
        // Adds the car's footprint as a rounded percentage of the lane length, so currentLane must
        // already be laneindex here. E.g. an occupation length of 6 on a lane of 200 adds 3.
        trafficnavigator.lanes[trafficnavigator.currentLane].totalOcupation += Mathf.Round(trafficnavigator.CarOcupationLenght / trafficnavigator.lanes[trafficnavigator.currentLane].totalDistance * 100);
        trafficnavigator.AddOcupiedLane(trafficnavigator.currentLane);
        trafficnavigator.GetLaneMaxSpeed();

        ai.previousWaypointCurve = pointindex;

        ai.nextPathIndex = 0;
        ai.segDistance = 0;
        // pointindex must be a valid index into the lane's points, since the current point is read
        // straight from it.
        ai.currenPoint = trafficnavigator.lastWaypoints[ai.previousWaypointCurve];
        ai.currentConnector = null;
        ai.lane = 0;
        ai.brakeSpeeds.Clear();
        ai.Enable(true);
    }

    /// <summary>
    /// With a container set and manual start, the prefab is instantiated through Zenject so its
    /// injected members are filled; otherwise the base instantiation is used.
    /// </summary>
    public override GameObject InstantiateVehicle(GameObject gameObject)
    {
        JALTALORTrafficAI car = gameObject.GetComponent<JALTALORTrafficAI>();
        JALTALORTrafficNavigator trafficnavigator = gameObject.GetComponent<JALTALORTrafficNavigator>();
        JALTALORTrafficSimpleCar jaltalorCar = gameObject.GetComponent<JALTALORTrafficSimpleCar>();
        if (_container != null && !initializeOnStart)
        {
            return _container.InstantiatePrefab(gameObject);
        }
        else
        {
            return base.InstantiateVehicle(gameObject);
        }
    }



    /// <summary>
    /// Initializes the vehicle's parts in a fixed order: simple car, navigator, AI, then every car
    /// wheel and pedestrian wheel found in the children. Top-level components that are absent are
    /// skipped.
    /// </summary>
    protected override void InitializeVehicle(ref GameObject car)
    {
        JALTALORTrafficAI ai = car.GetComponent<JALTALORTrafficAI>();
        JALTALORTrafficNavigator trafficnavigator = car.GetComponent<JALTALORTrafficNavigator>();
        JALTALORTrafficSimpleCar jaltalorCar = car.GetComponent<JALTALORTrafficSimpleCar>();
        JALTALORTrafficSimpleCar_Wheel[] wheels =
            car.GetComponentsInChildren<JALTALORTrafficSimpleCar_Wheel>();

        TrafficAudioManager soundsManager = car.GetComponentInChildren<TrafficAudioManager>();
        JALTALORTrafficPedestrian_Wheel[] wheelpedestrian =
           car.GetComponentsInChildren<JALTALORTrafficPedestrian_Wheel>();


        if (ObjectUtil.IsNotNull(jaltalorCar))
            jaltalorCar.Initialize();

        if (ObjectUtil.IsNotNull(trafficnavigator))
            trafficnavigator.Initialize();
        if (ObjectUtil.IsNotNull(ai))
            ai.Initialize();

        for (int i = 0; i < wheels.Length; i++)
            wheels[i].Initialize();

        for (int x = 0; x < wheelpedestrian.Length; x++)
            wheelpedestrian[x].Initialize();
    }



    /// <summary>
    /// Finds the car's slot in trafficCars. A car that is not in the array yields index -1, which
    /// is passed on unchanged.
    /// </summary>
    public void RemoveCar(TSTrafficAI vehicle)
    {
        var vehicleIndex = Array.IndexOf(trafficCars, vehicle);
        RemoveCar(vehicleIndex);
       
    }

    /// <summary>
    /// After the base removal, clears the car's players and stop flags, moves it to
    /// unusedCarsPosition and raises OnFarRange if anything listens.
    /// </summary>
    protected override void RemoveCar(int carIndex)
    {
        base.RemoveCar(carIndex);
        trafficCars[carIndex].players.Clear();
        trafficCars[carIndex].fullStop = false;
        trafficCars[carIndex].ForcedRespawn = false;
        trafficCarsTransform[carIndex].position = unusedCarsPosition;
        if (trafficCars[carIndex].OnFarRange != null)
            trafficCars[carIndex].OnFarRange();
    }

    protected override void Update()
    {
        if (_isReadyTrafficService)
        {
            base.Update();
            CheckEmergencyVehiclesPosition();
            CheckOvertakingVehiclesPosition();
        }
    }

    /// <summary>
    /// Compares squared distances, so the 1.2 factor scales the distance limit by about 1.095. E.g.
    /// maxDistance 100 and offset 20 give 14400, a limit of 17280, roughly 131.5 units.
    /// </summary>
    private void CheckOvertakingVehiclesPosition()
    {
        if(!ObjectUtil.IsNull(_overtakingVehicle) && _overtakingVehicle.activeInHierarchy)
        {
            Vector3 relativePos = _overtakingVehicle.transform.position - myPosition;
            float targetDistanceSqr = relativePos.sqrMagnitude;
            if (targetDistanceSqr > maxDistanceSQRMax * 1.2f)
            {
                RemoveOvertakingVehicle(_overtakingVehicle);
            }
        }
    }

    private void CheckEmergencyVehiclesPosition()
    {
        // Iterates a copy made by ToList because matching vehicles are removed from the list
        // inside the loop.
        foreach (GameObject emergencyVehicle in _spawnedEmergencyVehicles.ToList())
        {
            Vector3 relativePos = emergencyVehicle.transform.position - myPosition;
            float targetDistanceSqr = relativePos.sqrMagnitude;
            if (targetDistanceSqr > maxDistanceSQRMax * 1.2f)
            {
                RemoveEmergencyVehicle(emergencyVehicle);
                _spawnedEmergencyVehicles.Remove(emergencyVehicle);
            }
        }
    }

    /// <summary>
    /// Retires the oldest registered emergency vehicle and returns it; on an empty list the index
    /// access throws ArgumentOutOfRangeException.
    /// </summary>
    public GameObject RemoveFirstEmergencyVehicle()
    {
        GameObject emergencyVehicle = _spawnedEmergencyVehicles[0];
        RemoveEmergencyVehicle(emergencyVehicle);
        _spawnedEmergencyVehicles.RemoveAt(0);
        return emergencyVehicle;
    }

    /// <summary>
    /// Disables the overtaking vehicle, parks it at unusedCarsPosition and reparents it under the
    /// pool given with it, so _entitiesPool must have been set through
    /// AddOvertakingVehicleToSpawned.
    /// </summary>
    public void RemoveOvertakingVehicle(GameObject vehicle)
    {
        JALTALORTrafficAI car = vehicle.GetComponent<JALTALORTrafficAI>();
        vehicle.gameObject.GetComponent<JALTALORTrafficSimpleCar>().NoEnviromentEvent();
        car.players.Clear();
        car.fullStop = false;
        car.ForcedRespawn = false;
        car.Enable(false);
        vehicle.transform.position = unusedCarsPosition;
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform, vehicle.gameObject.transform);
    }

    /// <summary>
    /// Releases the vehicle's waypoint reservations through UnreserveAll before disabling it. It
    /// then parks the vehicle under the emergency parent and resets its emergency state for a later
    /// respawn.
    /// </summary>
    public void RemoveEmergencyVehicle(GameObject vehicle)
    {
        JALTALORTrafficAI car = vehicle.GetComponent<JALTALORTrafficAI>();
        car.NavigateToWaypoints.UnreserveAll(true, false);
        car.players.Clear();
        car.fullStop = false;
        car.ForcedRespawn = false;
        car.Enable(false);
        vehicle.transform.position = unusedCarsPosition;
        vehicle.transform.parent = _emergencyVehiclesParent;
        TSTrafficAI jaltalorTrafficAI = vehicle.GetComponent<TSTrafficAI>();
        jaltalorTrafficAI.ResetValuesForStoppedEmergencyVehiclesToRespawn();
    }

    /// <summary>
    /// Runs RemoveCar on every slot of trafficCars, including cars already parked as far.
    /// </summary>
    public void RemoveAllCars()
    {
        for (int a = 0; a < trafficCars.Length; a++)
            RemoveCar(a);
    }

    /// <summary>
    /// With initializeOnStart set, the base spawn runs. Otherwise each object in _vehiclestoSpawn
    /// is either spawned on a lane or parked, and then the base Initialize runs.
    /// </summary>
    protected override void AddCarsStart()
    {
        if (initializeOnStart)
            base.AddCarsStart();
        else
        {
            // The total is raised to at least the live amount; e.g. amount 20 and total 15 make
            // the total 20.
            if (totalAmountOfCars < amount)
                totalAmountOfCars = amount;
            maxDistanceSQRMax = (maxDistance + offset) * (maxDistance + offset); //The sqr distance with the offset
            // Inner bound for the same range check: maxDistance 100 and offset 20 give 80 squared,
            // 6400.
            maxDistanceSQRMin = (maxDistance - offset) * (maxDistance - offset);
            trafficVolumes = FindObjectsOfType(typeof(TSTrafficVolume)) as TSTrafficVolume[];
            int numberOfEventTriggers = 0;
            if (weHaveEventTriggers)
                numberOfEventTriggers = eventTriggers.Length;

            int carnumber = 0;
            GameObject car = null;
            int lane = 0;
            int point = 0;
            // size holds the bounds of the car being placed, so the length used to pick and reserve
            // its points is its own depth plus 3.
            Bounds size = new Bounds();
            float lengthcar = 0f;

            // Each array gets one slot per supplied vehicle, whether it is spawned or parked.
            trafficCars = new TSTrafficAI[_vehiclestoSpawn.Count];
            trafficCarsTransform = new Transform[_vehiclestoSpawn.Count];
            trafficCarsFarIndexes = new bool[_vehiclestoSpawn.Count];
            trafficCarsPositions = new Vector3[_vehiclestoSpawn.Count];


            for (int c = 0; c < _vehiclestoSpawn.Count; c++)
            {
                car = _vehiclestoSpawn[c];
                // The object is active only while its components initialize and its bounds are
                // measured, and it is left inactive afterwards.
                car.SetActive(true);
                InitializeVehicle(ref car);
                size = CarSize(car);
                car.SetActive(false);

                // Random.Range with ints excludes the upper bound, so lanes 0 to Length-2 and
                // points 0 to Length-2 are drawn.
                lane = UnityEngine.Random.Range(0, manager.lanes.Length - 1);
                lengthcar = size.size.z + 3;

                point = UnityEngine.Random.Range(0, manager.lanes[lane].points.Length - 1);
                // Redraws until at least lengthcar points remain before the lane end; e.g. 50
                // points and a car 4.5 deep (lengthcar 7.5) accept only points below 42.5.
                while (point >= manager.lanes[lane].points.Length - lengthcar)
                {
                    lane = UnityEngine.Random.Range(0, manager.lanes.Length - 1);
                    point = UnityEngine.Random.Range(0, manager.lanes[lane].points.Length - 1);
                }


                JALTALORTrafficAI ai = car.GetComponent<JALTALORTrafficAI>();
                JALTALORTrafficNavigator trafficnavigator = car.GetComponent<JALTALORTrafficNavigator>();
                JALTALORTrafficSimpleCar jaltalorCar = car.GetComponent<JALTALORTrafficSimpleCar>();
                trafficnavigator.lanes = manager.lanes;

                // The starting length is the previous point's distanceToNextPoint minus the
                // current point's, or 0 at the lane's first point.
                float length = point > 0 ? manager.lanes[lane].points[point - 1].distanceToNextPoint - manager.lanes[lane].points[point].distanceToNextPoint : 0;

                // A car spawns only if it is at least initialNotSpawningRadius from myPosition,
                // fewer than amount cars have been handled, its point lies in an accepted traffic
                // volume and the lane admits its type; otherwise it is parked.
                bool spawn = ((myPosition - manager.lanes[lane].points[point].point + globalPointOffset).magnitude >= initialNotSpawningRadius);
                if (carnumber >= amount)
                    spawn = false;

                if (!CheckTrafficVolume(out currentVolume, manager.lanes[lane].points[point].point + globalPointOffset))
                    spawn = false;

                // The lane's vehicleType is a bit mask indexed by the car's myVehicleType; e.g.
                // type 2 needs bit value 4 set.
                if (!(((int)manager.lanes[lane].vehicleType & (1 << (int)ai.myVehicleType)) > 0))
                    spawn = false;

                int amountOfPoints = 0;
                // Accumulates point spacing until the span covers 1.5 times lengthcar, e.g. 11.25
                // for a lengthcar of 7.5. Running past the lane's last point, or a lane already
                // above its density percentage, stops the spawn.
                while (length < lengthcar + lengthcar / 2)
                {
                    length += manager.lanes[lane].points[point + amountOfPoints].distanceToNextPoint;
                    amountOfPoints++;
                    if (point + amountOfPoints > manager.lanes[lane].points.Length - 1 || manager.lanes[lane].totalOcupation > Mathf.Round((manager.lanes[lane].trafficDensity * 100)))
                    {
                        spawn = false;
                        break;
                    }
                }

                // Any point in the span that already has a nonzero reservationID blocks the spawn.
                for (int c2 = 0; c2 < amountOfPoints; c2++)
                {
                    if (spawn && manager.lanes[lane].points[point + c2].reservationID != 0)
                        spawn = false;
                }

                TSTrafficAI trafficAI = ai;

                if (spawn)
                {
                    if (currentVolume != -1)
                        trafficVolumes[currentVolume].carsOnThisSection.Add(ai);

                    // Reserves every point of the span for this car and queues each one in the
                    // navigator's reserved points as a lane point with connector -1.
                    for (int c2 = 0; c2 < amountOfPoints; c2++)
                    {
                        manager.lanes[lane].points[point + c2].reservationID = trafficnavigator.GetInstanceID();
                        manager.lanes[lane].points[point + c2].carwhoReserved = ai;
                        TSReservedPoints reservedPoint = new TSReservedPoints();
                        reservedPoint.point = point + c2;
                        reservedPoint.lane = lane;
                        reservedPoint.connector = -1;
                        trafficnavigator.reservedPoints.Enqueue(reservedPoint);

                    }

                    // The car sits on the middle point of the span, raised by respawnAltitude and
                    // facing the next point; e.g. a 4-point span starting at point 10 places it on
                    // point 12, looking toward 13.
                    Quaternion lookpoint = Quaternion.LookRotation(manager.lanes[lane].points[point + amountOfPoints / 2 + 1].point + globalPointOffset - (manager.lanes[lane].points[point + amountOfPoints / 2].point + globalPointOffset));

                    car.transform.position = manager.lanes[lane].points[point + amountOfPoints / 2].point + globalPointOffset + Vector3.up * respawnAltitude;
                    car.transform.rotation = lookpoint;

                    AddTrafficCar(ref trafficAI);
                    trafficCarsPositions[c] = ai.transform.position;
                    trafficnavigator.lanes = manager.lanes;
                    trafficnavigator.wasTravelingOnConnector = false;
                    trafficnavigator.travelingOnConector = false;
                    trafficnavigator.lastLane = trafficnavigator.currentLane;
                    trafficnavigator.RelativeWaypointPosition = Vector3.zero;
                    trafficnavigator.RelativeWaypointPositionOnCar = Vector3.zero;
                    trafficnavigator.relativeWPosMagnitude = 0;
                    trafficnavigator.selectedConnector = 0;
                    trafficnavigator.lastSelectedConnector = null;
                    trafficnavigator.starting = true;
                    // The navigator targets the span's last point while steering from its first.
                    trafficnavigator.currentWaypoint = point + amountOfPoints - 1;
                    trafficnavigator.currentLane = lane;
                    trafficnavigator.currentWaypointOnCar = point;
                    trafficnavigator.previousWaypointSteer = point;
                    trafficnavigator.waypoints = manager.lanes[lane].points;
                    trafficnavigator.lastWaypoints = trafficnavigator.waypoints;
                    trafficnavigator.lastLaneIndex = lane;
                    trafficnavigator.lastConnectorIndex = -1;
                    trafficnavigator.currentMaxSpeed = Mathf.Min(manager.lanes[lane].localizedMaxSpeed, trafficAI.MaxCarSpeed);

                    ai.nextPathIndex = 0;
                    ai.segDistance = 0;
                    ai.currentConnector = null;
                    ai.lane = 0;
                    ai.brakeSpeeds.Clear();
                    ai.carDepth = size.size.z;
                    ai.carWidth = size.size.x;
                    ai.carHeight = size.size.y;
                    // The AI's curve point is one past the span; e.g. points 10 to 13 give 14. The
                    // span loop only ends without stopping the spawn when this index is inside the
                    // lane.
                    ai.previousWaypointCurve = point + amountOfPoints;
                    ai.currenPoint = trafficnavigator.lastWaypoints[ai.previousWaypointCurve];
                    trafficnavigator.AddNextTrackToPath();

                    ai.Enable(true);
                    ai.fullStop = false;
                    trafficnavigator.GetLaneMaxSpeed();
                    trafficnavigator.SetCarOccupationLength();
                    // Occupation is added after SetCarOccupationLength so that the rounded
                    // percentage uses this car's length.
                    trafficnavigator.lanes[trafficnavigator.currentLane].totalOcupation += Mathf.Round(trafficnavigator.CarOcupationLenght / trafficnavigator.lanes[trafficnavigator.currentLane].totalDistance * 100);
                    trafficnavigator.AddOcupiedLane(trafficnavigator.currentLane);

                    trafficCarsFarIndexes[c] = false;
                    AssignCarToEvenTrigger(ai, carnumber);

                }
                else
                {
                    // Parked cars are still registered with their size and occupation length, then
                    // disabled, moved to unusedCarsPosition, flagged far and counted in
                    // _totalFarCars.
                    trafficnavigator.lanes = manager.lanes;
                    AddTrafficCar(ref trafficAI);
                    trafficCarsPositions[c] = ai.transform.position;
                    ai.carDepth = size.size.z;
                    ai.carWidth = size.size.x;
                    ai.carHeight = size.size.y;
                    trafficnavigator.SetCarOccupationLength();
                    ai.Enable(false);
                    ai.transform.position = unusedCarsPosition;
                    trafficCarsFarIndexes[c] = true;
                    _totalFarCars++;
                }

                carnumber++;

            }

            Initialize();
        }
    }


    public void AddEmercencyVehicleToSpawned(GameObject emergencyVehicle)
    {
        _spawnedEmergencyVehicles.Add(emergencyVehicle);
    }

    public void AddOvertakingVehicleToSpawned(GameObject overtakingVehicle, GameObject entitiesPool)
    {
        _overtakingVehicle = overtakingVehicle;
        this._entitiesPool = entitiesPool;
    }


    /// <summary>
    /// Serializable pair of a vehicle id and its share in percent; the inspector limits Proportion
    /// to 0–100, and the tooltip asks that the shares sum to no more than 100.
    /// </summary>
    [Serializable]
    public class AIVehicleProportion
    {
        public VehicleFactory.TrafficVehicleInfo.Id Id;

        [Range(0, 100)]
        [Tooltip("La suma de las proporciones no debe superar 100")]
        public int Proportion = 0;
    }

    protected override void Awake()
    {
        //Por defecto el flag initializeOnStart está activo en TSTrafficSpawner.
        //Para generar los vehículos de manera manual y no a la vez que arranca el componente lo desactivamos.
        initializeOnStart = false;
        //Envolvemos el Awake de la clase padre en la parte final del Awake de la clase que sobreescribe
        initializeOnStart = false;
        base.Awake();
    }
}
