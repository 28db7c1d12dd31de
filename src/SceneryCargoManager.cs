using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// The scenery's dumpers: the sand and rock dumper zones of the scene, emptied by the user or
/// set by the instructor to a load level.
/// </summary>
public class SceneryCargoManager : MonoBehaviour, ISceneryCargoManager
{
    /// <summary>
    /// The load cycles completed in the scene, oldest first.
    /// </summary>
    public List<LoadCycle> LoadCycles = new List<LoadCycle>();

    public void SetDumpersEmptyFromUser() => SetDumpersLoadLevel(0f);
    public void SetDumpersLoadLevel0() => SetDumpersLoadLevel(0f);
    public void SetDumpersLoadLevel25() => SetDumpersLoadLevel(0.25f);
    public void SetDumpersLoadLevel50() => SetDumpersLoadLevel(0.5f);
    public void SetDumpersLoadLevel75() => SetDumpersLoadLevel(0.75f);
    public void SetDumpersLoadLevel100() => SetDumpersLoadLevel(1f);

    private void SetDumpersLoadLevel(float ratio)
    {
        foreach (var dumper in FindObjectsOfType<UnloadZoneContainer>().Where(IsDumper))
            dumper.SetCargoRatioFromOthers(ratio);
    }

    private static bool IsDumper(UnloadZoneContainer zone)
    {
        return zone._unloadZone == UnloadZone.SandDumper || zone._unloadZone == UnloadZone.RockDumper;
    }
}
