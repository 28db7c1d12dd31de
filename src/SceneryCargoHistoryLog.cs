/*
 * Builds a cargo history entry with the same Id and Time format as the environment log, and the
 * value to two decimals as body.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using Zenject;

[Serializable]
public class SceneryCargoHistoryLog : EventHistoryLog
{
    public SceneryCargoHistoryLog() : base()
    {

    }

    public SceneryCargoHistoryLog(int id, float val, float time) : base()
    {
        Id = id.ToString("000");
        TimeSpan ts = TimeSpan.FromSeconds(time);
        Time = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);

        // Uses the current culture, so 0.5 may show as 0.50 or 0,50.
        Body = val.ToString("0.00");
        
    }

    public override string ToString()
    {
        return String.Format("[SceneryCargoHistoryLog: Id={0}, Time={1}, Body={2}]", Id, Time, Body);
    }


}
