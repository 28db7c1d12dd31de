using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using TrainingManager;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;
using VehicleFactory;

namespace TellaDor.Services
{
  /// <summary>
  /// This class is a service that opens up the possibility to other objects to 
  /// control the spawn logic.
  /// </summary>
  public class SpawnPointService : MonoService, ISpawnPointService, IDisposable
  {
    [Inject]
    private IConfiguration _configuration = null;

    [Inject]
    private ILocalizationService _localizationService = null;
    private int numSpawnZones = 0;

    private Dictionary<int, SpawnZoneDescriptor> spawnZones;

    /// <summary>
    /// Training manager points keyed by id; duplicate ids keep the first point and log a warning.
    /// </summary>
    private Dictionary<int, TMSpawnPoint> _tmSpawnPointsDictionary = new Dictionary<int, TMSpawnPoint>();
    /// <summary>
    /// Name lookups that found a point are cached; misses are not, so they are searched again each
    /// time.
    /// </summary>
    private Dictionary<string, TMSpawnPoint> spawnpointByNameCache = new Dictionary<string, TMSpawnPoint>();
    private IContextService _context;
    private bool isPi;
    private SimulatorModes.ISimulatorModes _simMode;
    private string selectedVehicle;
    private IVehicleConfigurationParserService _parser;

    public SpawnPointDescriptor CurrentSpawnPoint
    {
      get
      {
        return this.GetSpawnPointByIndex(CurrentIndex);
      }
    }
    private int currentIndex;
    private int CurrentIndex { get {
        return currentIndex;
      }
      set
      {
        currentIndex = value;
        // Every index change is written to the exercise parameters as text, including the change
        // made inside GetSpawnPointByIndex.
        _context.ModifiedExerciseParameteres["SPAWN_POINT"] = currentIndex.ToString();
      }
    }

    #region SERVICE_IMPLEMENTATION

    public override event ServiceReady OnServiceReady;

    public override event ServiceInitializationFailed OnServiceFailed;

    [Inject]
    public void Construct(IContextService context, IInputService inputService, ISimulatorModes simMode , IVehicleConfigurationParserService parser)
    {
      _context = context;

      _simMode = simMode;
      _parser = parser;
    }

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
      if (CheckInstance()) 
      {
      if (OnServiceFailed != null)
        OnServiceFailed(this, ServiceError.INVALID_STATE, ServiceErrorCode.INVALID_STATE_INIT_ON_VALID_STATE, string.Format("Service {0} has been instanced twice", ServiceName));
        return;
      }

      spawnZones = new Dictionary<int, SpawnZoneDescriptor>();
      InitializeSpawnPoints();

      // Zones must be registered first because this index is used to look them up.
      CurrentIndex = GetExerciseSpawnIdOrDefault();

      isPi = _simMode.IsInstructorMode();

      selectedVehicle = _parser.UserVehicle.MenuKey;

      NotifyReady();
    }

    public void FinalizeInScene()
    {
      spawnZones?.Clear();
      spawnZones = null;
      _tmSpawnPointsDictionary?.Clear();
      _tmSpawnPointsDictionary = new Dictionary<int, TMSpawnPoint>();
      spawnpointByNameCache?.Clear();
    }

    public void OnExerciseEndInScene()
    {
      IsServiceReady = false;
    }
    #endregion SERVICE_IMPLEMENTATION

    #region INTERFACE_IMPLEMENTATION

    /// <summary>
    /// Register a spawn zone within the service to spawn objects inside of it
    /// </summary>
    /// <param name="zone">The spawn zone to register</param>
    public void RegisterZone(SpawnZoneDescriptor zone)
    {
      foreach(SpawnPointDescriptor sp in zone.GetSpawnPoints())
      {
        sp.CalculateSpawnPosition();
      }
      // Zones are keyed by their own spawnPointIndex; a repeated index throws when added.
      spawnZones.Add(zone.spawnPointIndex, zone);
      numSpawnZones++;
    }
    
    /// <summary>
    /// Register a training manager spawn point
    /// </summary>
    /// <param name="spawnPoint">The spawn point to register</param>
    public void RegisterTrainingManagerSpawnPoint(TMSpawnPoint spawnPoint)
    {
      if(!_tmSpawnPointsDictionary.AddWithCheck(spawnPoint.Id, spawnPoint)){
        Debug.LogWarning(string.Format("TmSpawnPoint with id [{0}] already exist", spawnPoint.Id));
      }
    }
    
    /// <summary>
    /// Returns all registered spawn zones
    /// </summary>
    /// <returns>All registered spawn zones</returns>
    public Dictionary<int, SpawnZoneDescriptor> GetAvaliableSpawnPoints()
    {
      return spawnZones;
    }

    /// <summary>
    /// Gets a specific spawn point defined by index.
    /// </summary>
    /// <param name="index">The specific index of the spawn point.</param>
    /// <returns>A spawn point based on index.</returns>
    public SpawnPointDescriptor GetSpawnPointByIndex(int index)
    {
      List<SpawnPointDescriptor> spawns = spawnZones[index].GetSpawnPoints();
      // Takes the first point in the zone open to this station's role that allows the selected
      // vehicle; a missing zone index throws.
      SpawnPointDescriptor spawnPointFound = spawns.FirstOrDefault(spawn => (isPi ? spawn.instructorCanSpawn : spawn.studentCanSpawn) && spawn.vehicles.Exists(vehicle => vehicle.name.Equals(selectedVehicle) && vehicle.canSpawn));

      if(spawnPointFound.IsNull())
      {
        Debug.LogWarning("No spawnpoint for: " + selectedVehicle + " PI: " + isPi.ToString() + " Student: " + (!isPi).ToString() + ". Random Spawning");
        // Falls back to the first point of the first zone, ignoring role and vehicle filters.
        spawnPointFound = spawnZones.First().Value.GetSpawnPoints().First();
      }

      CurrentIndex = index;
      return spawnPointFound;
    }

    /// <summary>
    /// Gets the nearest spawn point by transform.
    /// </summary>
    /// <param name="target">Target.</param>
    public SpawnPointDescriptor NearestSpawnPoint(Transform target)
    {
      // Zone indices are scanned from 1 to the zone count, so zones are expected to be numbered
      // 1..N without gaps.
      int nearestSpawnZonePointIndex = 1;

      float closestDistance = Vector3.Distance(target.position,
                GetSpawnPointByIndex(nearestSpawnZonePointIndex).transform.position);

      for (int index = 2; index <= spawnZones.Values.Count; index++)
      {
        if (closestDistance > Vector3.Distance(target.position, GetSpawnPointByIndex(index).transform.position))
        {
          nearestSpawnZonePointIndex = index;
          closestDistance = Vector3.Distance(target.position,
                GetSpawnPointByIndex(index).transform.position);
        }
      }
      CurrentIndex = nearestSpawnZonePointIndex;
      // Unlike GetSpawnPointByIndex this has no fallback and returns null when no point in the
      // nearest zone matches.
      return spawnZones[nearestSpawnZonePointIndex].GetSpawnPoints().FirstOrDefault(spawn => (isPi ? spawn.instructorCanSpawn : spawn.studentCanSpawn) && spawn.vehicles.Exists(vehicle => vehicle.name.Equals(selectedVehicle) && vehicle.canSpawn));
    }

    /// <summary>
    /// Gets a training manager spawn point defined by id.
    /// </summary>
    /// <returns>A spawn point based on id or null if id does not exists.</returns>
    public TMSpawnPoint GetTmSpawnPointByIndex(int id)
    {
      return _tmSpawnPointsDictionary.ContainsKey(id) ? _tmSpawnPointsDictionary[id] : null;
    }

		/// <summary>
    /// Gets a training manager spawn point defined by name. Gets from cache if possible
    /// </summary>
    /// <returns>A spawn point based on name or null if name does not exist.</returns>
    public TMSpawnPoint GetTmSpawnPointByName(string name)
    {
      if(spawnpointByNameCache.ContainsKey(name)) return spawnpointByNameCache[name];
      TMSpawnPoint spawnpoint = _tmSpawnPointsDictionary.Values.FirstOrDefault(sp => sp.Name == name);
      if(ObjectUtil.IsNotNull(spawnpoint)) spawnpointByNameCache[name] = spawnpoint;
      return spawnpoint;
    }

    public SpawnPointDescriptor GetSpawnPointDefault()
    {
      return this.GetSpawnPointByIndex(this.GetExerciseSpawnIdOrDefault());
    }

    /// <summary>
    /// Returns the next spawn Point based on the actual zone index and max number of zones.
    /// </summary>
    /// <returns>The next spawn point.</returns>
    public SpawnPointDescriptor NextSpawnPoint()
    {
      // Cycles 1..N: with 3 zones, index 3 gives (3+1)%4 = 0, which is then raised to 1.
      int newIndex = (CurrentIndex+1) % (numSpawnZones + 1);
      CurrentIndex = (int) MathUtils.KeepInRange(newIndex, 1, numSpawnZones);
      return CurrentSpawnPoint;
    }

    #endregion INTERFACE_IMPLEMENTATION

    private int GetExerciseSpawnIdOrDefault() {
      if(ObjectUtil.IsNotNull(_context) && ObjectUtil.IsNotNull(_context.OriginalExerciseParameteres)) {
        string spawnIndex;
        if(_context.OriginalExerciseParameteres.TryGetValue("SPAWN_POINT", out spawnIndex)) {
          // A non-numeric SPAWN_POINT value throws here.
          return int.Parse(spawnIndex);
        }
      }
      // Zone 1 is the default when the exercise does not set a spawn point.
      return 1;
    }

    public void Dispose()
    {
    }

    private void NotifyReady()
    {
      IsServiceReady = true;
      if (OnServiceReady != null)
        OnServiceReady(this);
    }

    private void InitializeSpawnPoints()
    {
      TCirculationDirection ldType = this._localizationService.GetSetting<CirculationDirectionSetting>().CirculationDirectionType;
      SpawnPointSetting settings = _configuration.GetSetting<SpawnPointSetting>();
      GameObject go = GameObject.Instantiate(settings.GetSpawnPointPrefab(ldType));
      SpawnZoneDescriptor[] zones = go.GetComponentsInChildren<SpawnZoneDescriptor>();
      foreach (SpawnZoneDescriptor zone in zones)
      {
        RegisterZone(zone);
      }
    }
  }
}
