/*
 * Builds a history entry for an environment event, with the body looked up in localization by key.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using Zenject;

[Serializable]
public class EnvironmentHistoryLog : EventHistoryLog
{
    public EnvironmentHistoryLog() : base()
    {

    }

    public EnvironmentHistoryLog(int id, string val, float time, ILocalizationService localization) : base()
    {
        Id = id.ToString("000");
        TimeSpan ts = TimeSpan.FromSeconds(time);
        // Only minutes and seconds are kept: 125 s gives 02:05, and 3725 s also gives 02:05
        // because hours are dropped.
        Time = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);

        Body = localization.Get(val);
    }

    public override string ToString()
    {
        return String.Format("[EnvironmentHistoryLog: Id={0}, Time={1}, Body={2}]", Id, Time, Body);
    }
}
