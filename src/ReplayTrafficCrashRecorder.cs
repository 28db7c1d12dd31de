/*
 * Records the transforms of this object's direct children into the replay stream. The header holds
 * the child count as a short. The first recorded frame writes every child parked at the configured
 * unused-assets position with a zero vector. The next frame is always recorded with the real
 * transforms. Later frames are written only when ReplayUtils.HasMoved reports that some child
 * moved. Dispose writes an index one Rate step past lastIndex, followed by the parked state again.
 * The recorder is added only to objects whose name contains "TrafficCrash".
 */
using TellaDor.Configuration;
using TellaDor.Services.Replay;
using TellaDor.Services.Replay.DataTypes;
using TellaDor.Services.SceneryService;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class ReplayTrafficCrashRecorder : ReplayBaseRecorder
{
    private List<Transform> vehicles = new List<Transform>();
    private ReplayMultipleTransformData data;
    /// <summary>
    /// Set after the parked first frame so that HasToRecord forces the following frame even if
    /// nothing moved; it is cleared by any later record.
    /// </summary>
    private bool secondFrame = false;

    [Inject]
    private IConfiguration _configuration;

    public override RecorderID ID
    {
        get { return RecorderID.TRAFFIC_CRASH; }
    }

    protected override void Init()
    {
        // Only direct children present at Init are captured; children added later are not
        // recorded.
        for (int i = 0; i < transform.childCount; i++)
        {
            vehicles.Add(transform.GetChild(i));
        }

        unusedAssetsPosition = _configuration.GetSetting<BasicScenerySetting>().unusedAssetsPosition;
        data = new ReplayMultipleTransformData(unusedAssetsPosition, Vector3.zero, vehicles.Count);
    }

    protected override void WriteDefaultData()
    {
        Writer.Write((short)vehicles.Count); 
    }

    protected override void DoRecord()
    {
        if (FirstFrame)
        {
            data.Write(this.Writer);
            this.secondFrame = true;
        }
        else
        {
            this.secondFrame = false;
            // Each later frame builds fresh data from the live transforms instead of reusing the
            // parked snapshot.
            this.data = new ReplayMultipleTransformData(this.vehicles);
            this.data.Write(this.Writer);
        }
    }

    protected override bool HasToRecord()
    {
        if (FirstFrame || secondFrame) return true;
        foreach (var vehicle in this.vehicles)
        {
            if (ReplayUtils.HasMoved(vehicle)) return true;
        }
        return false;
    }

    protected override void Dispose()
    {
        // The index is written before the parked data, so playback finds the parked state one rate
        // step after the last recorded frame.
        this.Writer.Write(this.lastIndex + this.Rate);
        this.data = new ReplayMultipleTransformData(unusedAssetsPosition, Vector3.zero, this.vehicles.Count);
        this.data.Write(this.Writer);
    }

    public override void DefaultConfiguration()
    {
        base.DefaultConfiguration();

        this.MemoryReservationInKiloBytes = 1500;
    }

    public override bool ShouldAddRecorder()
    {
        return this.name.Contains("TrafficCrash");
    }
}
