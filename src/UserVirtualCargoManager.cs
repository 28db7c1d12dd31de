/*
 * Simulates a vehicle's load without physics. Action buttons set the container's fill ratio
 * directly. Tilting the body past degreesToBeginUnload removes cargo and adds it, as sand, to the
 * first unload zone the checker lists. Each frame reads inputs before tilt, so a ratio set by a
 * button is unloaded from in the same frame.
 */
using UnityEngine;
using Rewired;
using TellaDor.Services;
using VehicleDynamics;
using Zenject;

public partial class UserVirtualCargoManager : MonoBehaviour, DeformableTerrainsCargoManager
{
    [SerializeField] private UnloadZoneChecker _checker;

    [ActionIdProperty(typeof(RewiredActions))]
    private int weight0 = 154;
    [ActionIdProperty(typeof(RewiredActions))]
    private int weight25 = 155;
    [ActionIdProperty(typeof(RewiredActions))]
    private int weight50 = 156;
    [ActionIdProperty(typeof(RewiredActions))]
    private int weight75 = 157;
    [ActionIdProperty(typeof(RewiredActions))]
    private int weight100 = 158;

    public float cargoUnloadRate = 10000;
    public float degreesToBeginUnload = 45;
    public float degreesToEndUnload = 80;
    public bool IsUnloading { get; private set; }

    public VehicleCargoContainer container;
    private IInputService inputService;

    private int sign;
    private float inclination;
    private float inclinationNormalized;

    [Inject]
    void Init(IInputService inputService)
    {
        this.inputService = inputService;
    }

    void Start()
    {
        _checker.ShovelRelativePosition = transform.position - _checker.transform.position;
    }

    void Update()
    {
        CheckInputs();
        CheckInclination();
    }

    public bool IsInRightZone()
    {
        return _checker.IsInRightZone();
    }

    void CheckInclination()
    {
        float cargoToUnload = UnloadCargo();
        IsUnloading = false;
        if (cargoToUnload > 0)
        {
            // The container's return value is taken as the real change, so only what it actually
            // removed is negated and passed to the zone, and IsUnloading is set only when
            // something left.
            var cargo = container.AddCargo(-cargoToUnload, false);
            UpdateUnloadZone(-cargo);
            IsUnloading |= cargo < 0;
        }
    }

    void CheckInputs()
    {

        // Buttons are checked in rising order, so if several fire in one frame the highest ratio
        // wins.
        if (inputService.GetButtonDown(weight0))
            container.SetCargoRatioFromOthers(0f);

        if (inputService.GetButtonDown(weight25))
            container.SetCargoRatioFromOthers(0.25f);

        if (inputService.GetButtonDown(weight50))
            container.SetCargoRatioFromOthers(0.5f);

        if (inputService.GetButtonDown(weight75))
            container.SetCargoRatioFromOthers(0.75f);

        if (inputService.GetButtonDown(weight100))
            container.SetCargoRatioFromOthers(1);
    }

    float UnloadCargo()
    {
        float cargoToUnload = 0;

        // The cross product tells which way the body leans; leaning the other way makes the
        // inclination negative, so it never reaches the unload threshold.
        sign = Vector3.Cross(angleSign,transform.up).x > 0 ? -1 : 1;
        inclination = sign * Vector3.Angle(Vector3.down, -transform.up);
        if (inclination >= degreesToBeginUnload)
        {
            // Tilt sets how much of a full load the body can still hold: with 45 and 80, 62.5°
            // gives 0.5, so at ratio 0.8 the excess 0.3 times cargoUnloadRate 10000 removes 3000
            // this frame; at 80° the whole load is excess.
            inclinationNormalized = (inclination - degreesToBeginUnload) / (degreesToEndUnload - degreesToBeginUnload);
            cargoToUnload = cargoUnloadRate * Mathf.Clamp(container.GetCargoRatio - (1 - inclinationNormalized), 0, 1);
        }

        return cargoToUnload;
    }

    void UpdateUnloadZone(float addedCargo)
    {
        if (_checker._unloadZoneContainers.Count > 0 && addedCargo != 0)
        {
            // Cargo is always sent as SAND, so a Rocks or RockDumper zone ignores it while the
            // Crusher accepts it.
            _checker._unloadZoneContainers[0].AddCargo(addedCargo, CargoType.SAND);
        }
    }

    public bool IsUnloadingAtSafeHeight()
    {
        return _checker.IsUnloadingAtSafeHeight();
    }
}
