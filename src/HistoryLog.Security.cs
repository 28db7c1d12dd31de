/*
 * Exposes HistoryLog's infraction strings under security-specific XML element names. The
 * properties only forward to the base fields, which the base constructors fill from the
 * InfractionEventData.
 */
using System;
using System.Xml.Serialization;
using TellaDor.Services.Infraction;
using TellaDor.EventLog;
using TellaDor.Services;

/// <summary>
/// Clase derivada donde se guarda
/// la información por cada histórico
/// de seguridad.
/// 
/// </summary> 
[Serializable]
public class SecurityHistoryLog : HistoryLog
{
    public SecurityHistoryLog() { }
    /// <summary>
    /// Body stays null with this overload; pass an ILocalizationService to get the localized text.
    /// </summary>
    public SecurityHistoryLog(InfractionEventData infraction) : base(infraction) { }
    public SecurityHistoryLog(InfractionEventData infraction, ILocalizationService localization) : base(infraction, localization) { }

    [XmlElement("SECURITY_ERROR_ID")]
    public string ErrorId
    {
        get { return InfractionErrorId; }
        set { InfractionErrorId = value; }
    }

    [XmlElement("SECURITY_ERROR_TIME")]
    public string Time
    {
        get { return InfractionTime; }
        set { InfractionTime = value; }
    }

    [XmlElement("SECURITY_ERROR_BODY")]
    public string Body
    {
        get { return InfractionBody; }
        set { InfractionBody = value; }
    }

    public override string ToString()
    {
        return "[SecurityHistoryLog: InfractionErrorId=" + ErrorId + ", InfractionTime=" + Time + ", InfractionBody=" + Body + "]";
    }
}
