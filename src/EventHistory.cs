/*
 * Holds the three display strings that every event entry carries; subclasses fill them in their
 * constructors, and only these strings reach the XML.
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
public class EventHistory : EventLog
{
    public EventHistory() { }
    public EventHistory(object customData) : base(customData) { }

    [XmlElement("EVENT_ID")]
    public string Id { get; set; }

    [XmlElement("EVENT_TIME")]
    public string Time { get; set; }

    [XmlElement("EVENT_BODY")]
    public string Body { get; set; }
}
