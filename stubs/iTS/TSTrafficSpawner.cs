// Stand-in for the iTS traffic system's TSTrafficSpawner: keeps a pool of traffic cars around its own position, parking the far ones (traffic package stand-in).
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
	public TSMainManager manager;
	public bool initializeOnStart = true;
	public bool close;
	public int totalAmountOfCars = 10;
	public int amount = 10;
	public float maxDistance = 100f;
	public float offset = 10f;
	public float closerRange = 30f;
	public float refreshTime = 0.5f;
	public Vector3 unusedCarsPosition = new Vector3(5000, 5000, 5000);
	public bool respawnIfUpSideDown = true;
	public float respawnUpSideDownTime = 3f;
	public float respawnAltitude;
	public bool disableMultiThreading;
	public Vector3 globalPointOffset;
	public int carsCheckedPerFrame = 10;
	public float initialNotSpawningRadius;
	public TSTrafficAI[] trafficCars = new TSTrafficAI[0];
	public Transform[] trafficCarsTransform = new Transform[0];
	public bool[] trafficCarsFarIndexes = new bool[0];
	public Vector3[] trafficCarsPositions = new Vector3[0];
	public TSTrafficVolume[] trafficVolumes;
	public Transform trafficCarsParent;
	public bool weHaveEventTriggers;
	public TS.Generics.TSEventTrigger[] eventTriggers = new TS.Generics.TSEventTrigger[0];
	public int currentVolume = -1;
	public Vector3 myPosition;
	protected float maxDistanceSQRMax;
	protected float maxDistanceSQRMin;
	protected int _totalFarCars;
	private int addedCars;

	public int Amount { get { return amount; } set { amount = value; } }
	public TSTrafficAI[] TrafficCars => trafficCars;

	protected virtual void Awake()
	{
		if (initializeOnStart) InitializeMe();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void InitializeMe()
	{
		trafficCarsParent = new GameObject("TrafficCars").transform;
		myPosition = transform.position;
		addedCars = 0;
		_totalFarCars = 0;
		AddCarsStart();
	}

	protected virtual void AddCarsStart()
	{
		maxDistanceSQRMax = (maxDistance + offset) * (maxDistance + offset);
		maxDistanceSQRMin = (maxDistance - offset) * (maxDistance - offset);
		Initialize();
	}

	/// <summary>
	/// This is empty in this stub, so InitializeMe creates no cars and the car arrays keep only
	/// what was assigned to them, unlike the iTS spawner, which builds its pool of traffic cars.
	/// </summary>
	protected void Initialize()
	{
	}

	public virtual GameObject InstantiateVehicle(GameObject gameObject)
	{
		return Instantiate(gameObject);
	}

	protected virtual void InitializeVehicle(ref GameObject car)
	{
	}

	protected void AddTrafficCar(ref TSTrafficAI car)
	{
		trafficCars[addedCars] = car;
		trafficCarsTransform[addedCars] = car.transform;
		addedCars++;
	}

	/// <summary>Parks a car: its reservations and lane occupation are freed and it stops driving.</summary>
	protected virtual void RemoveCar(int carIndex)
	{
		var car = trafficCars[carIndex];
		if (car.NavigateToWaypoints != null && car.NavigateToWaypoints.lanes != null)
			car.NavigateToWaypoints.UnreserveAll(true, false);
		car.Enable(false);
		if (!trafficCarsFarIndexes[carIndex]) _totalFarCars++;
		trafficCarsFarIndexes[carIndex] = true;
	}

	/// <summary>Follows its own position and parks the active cars that are beyond the outer radius.</summary>
	protected virtual void Update()
	{
		myPosition = transform.position;
		// Parked cars are never brought back in this stub, unlike iTS, which moves far cars back
		// into range around the spawner.
		for (int i = 0; i < trafficCars.Length; i++)
		{
			if (trafficCars[i] == null || trafficCarsFarIndexes[i]) continue;
			trafficCarsPositions[i] = trafficCarsTransform[i].position;
			if ((trafficCarsPositions[i] - myPosition).sqrMagnitude > maxDistanceSQRMax)
				RemoveCar(i);
		}
	}

	protected bool CheckTrafficVolume(out int volume, Vector3 position)
	{
		volume = -1;
		if (trafficVolumes == null || trafficVolumes.Length == 0) return true;
		for (int i = 0; i < trafficVolumes.Length; i++)
			if (trafficVolumes[i].bounds.Contains(position))
			{
				volume = i;
				return true;
			}
		return false;
	}

	/// <summary>The car's size from its colliders, in its own axes.</summary>
	protected Bounds CarSize(GameObject car)
	{
		var bounds = new Bounds();
		foreach (var box in car.GetComponentsInChildren<BoxCollider>())
			bounds.Encapsulate(new Bounds(box.center, box.size));
		return bounds;
	}

	protected void AssignCarToEvenTrigger(TSTrafficAI car, int carNumber)
	{
	}

	public int GetNextCarFarIndexNotPedestrian()
	{
		for (int i = 0; i < trafficCars.Length; i++)
			if (trafficCarsFarIndexes[i] && trafficCars[i].myVehicleType != TSLaneInfo.VehicleType.Pedestrians)
				return i;
		return -1;
	}
}
