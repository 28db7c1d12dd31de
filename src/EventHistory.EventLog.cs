/*
 * Builds a history entry for one security event from a numeric id and a time in seconds; Body is
 * left unset and customData stays null.
 */
using System;
using UnityEngine;
using Zenject;

/// <summary>
/// Clase derivada donde se guarda
/// la información por cada evento
/// de seguridad.
/// 
/// </summary> 
[Serializable]
public class EventHistoryLog : EventHistory
{
    public EventHistoryLog() { }
    public EventHistoryLog (int id, float time)
    {
        int eventId = id;
        // Pads to at least three digits: 7 becomes 007, while 1234 stays 1234.
        Id = eventId.ToString("000");
        TimeSpan timeSpan = TimeSpan.FromSeconds(time);
        Time = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    public override string ToString()
    {
        return string.Format("[EventHistoryLog: Id={0}, Time={1}, Body={2}]", Id, Time, Body);
    }
}
