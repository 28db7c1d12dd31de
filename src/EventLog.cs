/*
 * Base of every event and history entry; XmlInclude lets an XmlSerializer typed on EventLog handle
 * the security and efficiency subclasses, while customData keeps the source object in memory only.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Clase base donde se guarda
/// la información por cada evento 
/// de seguridad compartiendo también
/// su tipo específico.
/// </summary> 
[Serializable]
[XmlInclude(typeof(SecurityHistoryLog))]
[XmlInclude(typeof(EfficiencyHistoryLog))]
public class EventLog
{
    [XmlIgnore]
    public object customData = null;

    public EventLog() { }
    public EventLog(object customData)
    {
        this.customData = customData;
    }

    /// <summary>
    /// A plain cast, so a customData of another type throws InvalidCastException.
    /// </summary>
    public T GetEvent<T>() { return (T)customData; }
}
