using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// The scenery's dumpers: the sand and rock dumper zones of the scene, emptied by the user or
/// set by the instructor to a load level. It counts the tons unloaded into them (not what a
/// load level sets), notes a change in any unload zone for the frame and reads the cargo in
/// the user's vehicle.
/// </summary>
public class SceneryCargoManager : MonoBehaviour, ISceneryCargoManager
{
    private UnloadZoneContainer[] _zones = new UnloadZoneContainer[0];
    private bool _settingLevel;

    public float SandUnloadedOnDumper { get; internal set; }
    public float RocksUnloadedOnDumper { get; internal set; }
    public float CargoInVehicle => FindObjectsOfType<VehicleCargoContainer>().Sum(container => container.GetCargo());
    public bool HasAnyZoneChange { get; private set; }
    public IEnumerable<UnloadZoneContainer> GetUnloadZoneContainers => _zones;

    public event Action<float[]> OnUserClearDumpersLoad;
    public event Action OnDumpersLoadLevelChanged;
    public float DumpersLoadLevelSettedFromPI { get; private set; }

    private void Start()
    {
        _zones = FindObjectsOfType<UnloadZoneContainer>();
        foreach (var zone in _zones)
            zone.OnCargoVariationInZone += OnCargoVariationInZone;
    }

    private void OnCargoVariationInZone(float addedTons, UnloadZone zone)
    {
        HasAnyZoneChange = true;
        if (_settingLevel || addedTons <= 0)
            return;
        if (zone == UnloadZone.SandDumper)
            SandUnloadedOnDumper += addedTons;
        else if (zone == UnloadZone.RockDumper)
            RocksUnloadedOnDumper += addedTons;
    }

    private void LateUpdate()
    {
        HasAnyZoneChange = false;
    }

    public void SetDumpersEmptyFromUser()
    {
        OnUserClearDumpersLoad?.Invoke(FindObjectsOfType<UnloadZoneContainer>().Where(IsDumper).Select(dumper => dumper.GetCargoRatio).ToArray());
        SetDumpersLoadLevel(0f);
    }

    /// <summary>
    /// The load cycles completed in the scene, oldest first.
    /// </summary>
    public List<LoadCycle> LoadCycles = new List<LoadCycle>();

    public void SetDumpersLoadLevel0() => SetDumpersLoadLevel(0f);
    public void SetDumpersLoadLevel25() => SetDumpersLoadLevel(0.25f);
    public void SetDumpersLoadLevel50() => SetDumpersLoadLevel(0.5f);
    public void SetDumpersLoadLevel75() => SetDumpersLoadLevel(0.75f);
    public void SetDumpersLoadLevel100() => SetDumpersLoadLevel(1f);

    private void SetDumpersLoadLevel(float ratio)
    {
        _settingLevel = true;
        foreach (var dumper in FindObjectsOfType<UnloadZoneContainer>().Where(IsDumper))
            dumper.SetCargoRatioFromOthers(ratio);
        _settingLevel = false;
        DumpersLoadLevelSettedFromPI = ratio;
        OnDumpersLoadLevelChanged?.Invoke();
    }

    private static bool IsDumper(UnloadZoneContainer zone)
    {
        return zone._unloadZone == UnloadZone.SandDumper || zone._unloadZone == UnloadZone.RockDumper;
    }
}
