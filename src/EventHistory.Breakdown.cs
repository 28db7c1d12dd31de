/*
 * Builds a serializable history entry for one vehicle breakdown, turning the Breakdown into a
 * three-digit id, an mm:ss time and localized text that EventHistory writes to XML.
 */
using System;
using UnityEngine;
using Zenject;
using VehicleDynamics.Breakdown;
using TellaDor.Services;
using TellaDor.EventLog;

/// <summary>
/// Clase derivada donde se guarda
/// la información por cada avería generada.
/// 
/// </summary> 
[Serializable]
public class BreakdownHistoryLog : EventHistory
{
    public BreakdownHistoryLog() { }
    public BreakdownHistoryLog(Breakdown breakdown, float time, ILocalizationService localization) : base(breakdown)
    {
        // Parses the text of the breakdown's id as a SocratesBreakdownID, with Unknown passed as
        // the fallback value.
        SocratesBreakdownID sockratesID = breakdown.Id.ToString().ToEnum<SocratesBreakdownID>(SocratesBreakdownID.Unknown);
        Id = ((int)sockratesID).ToString("000");
        // Only minutes and seconds are kept: 125.7 s gives 02:05, and 3725 s also gives 02:05
        // because the hour is dropped.
        TimeSpan timeSpan = TimeSpan.FromSeconds(time);
        Time = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        Body = localization.Get(breakdown.Locution);
    }

    public override string ToString()
    {
        return string.Format("[BreakdownHistoryLog: Id={0}, Time={1}, Body={2}]", Id, Time, Body);
    }
}
