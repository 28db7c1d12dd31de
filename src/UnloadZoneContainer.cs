/*
 * Cargo container for an unload zone: it sets capacity by zone type, accepts only the cargo type
 * the zone takes, and reports every change of its cargo in tons through OnCargoVariationInZone.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class UnloadZoneContainer : CCargoContainer
{
    public delegate void CargoVariationInZone(float addedCargo, UnloadZone Zone);
    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public event CargoVariationInZone OnCargoVariationInZone = (float a, UnloadZone b) => { };
    public UnloadZone _unloadZone;

    [NonSerialized]
    public int id;

    [Tooltip("Este parametro solo aplica a los camiones dumper de descarga")]
    [FormerlySerializedAs("MaxCargo")]
    public float zoneMaxCargo = 100;

    public float unloadSafeHeight = 5;

    [Tooltip("Este parametro solo aplica a los camiones dumper de descarga")]
    public bool canBeLoadedWhenFull;

    void Start()
    {
        // Dumper zones, Rocks and none get a finite capacity from zoneMaxCargo; every other zone
        // is unlimited, with canBeLoadedWhenFull turned off.
        if (_unloadZone == UnloadZone.SandDumper || _unloadZone == UnloadZone.RockDumper || _unloadZone == UnloadZone.none || _unloadZone == UnloadZone.Rocks)
        {
            maxCargo = zoneMaxCargo;
        }
        else
        {
            maxCargo = float.PositiveInfinity;
            canBeLoadedWhenFull = false;
        }
    }

    public void AddCargo(float addCargo, CargoType tCargo)//addCargo = Kg
    {
        // Sand goes only to Sand or SandDumper zones and rock only to Rocks or RockDumper, while
        // the Crusher takes either; anything else is dropped without notice.
        if (!((tCargo == CargoType.SAND && isSandZone()) || (tCargo == CargoType.ROCK && isRockZone()) || _unloadZone == UnloadZone.Crusher))
        { return; }

        float totalAddedCargo = ToTons(base.AddCargo(addCargo, canBeLoadedWhenFull));
    }

    public override void SetCargo(float newCargo)
    {
        // The change is taken before base.SetCargo replaces cargo: going from 2000 kg to 5000 kg
        // reports +3 tons.
        float addedCargo = ToTons(newCargo - cargo);
        base.SetCargo(newCargo);
        OnCargoVariationInZone(addedCargo, _unloadZone);
    }

    float ToTons(float value)// value = Kg
    {
        return value / 1000;
    }

    bool isSandZone()
    {
        return _unloadZone == UnloadZone.SandDumper || _unloadZone == UnloadZone.Sand;
    }

    bool isRockZone()
    {
        return _unloadZone == UnloadZone.RockDumper || _unloadZone == UnloadZone.Rocks;
    }

    void OnDisable()
    {
        // Disabling empties the zone, which reports the whole load as a negative change.
        SetCargo(0);
    }
}
