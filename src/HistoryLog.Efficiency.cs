/*
 * Exposes HistoryLog's infraction strings under efficiency-specific XML element names. Each
 * property forwards to a base property, so the base constructors fill what is written and ToString
 * reads the same values.
 */
using System;
using System.Xml.Serialization;
using TellaDor.Services.Infraction;
using TellaDor.Services;
using TellaDor.EventLog;

/// <summary>
/// Clase derivada donde se guarda
/// la información por cada histórico
/// de eficiencia.
/// 
/// </summary> 
[Serializable]
public class EfficiencyHistoryLog : HistoryLog
{
    public EfficiencyHistoryLog() { }
    /// <summary>
    /// InfractionBody stays null with this overload; only the one taking ILocalizationService fills
    /// Body.
    /// </summary>
    public EfficiencyHistoryLog(InfractionEventData infraction) : base(infraction) { }
    public EfficiencyHistoryLog(InfractionEventData infraction, ILocalizationService localization) : base(infraction, localization) { }

    [XmlElement("EFFICIENCY_ERROR_ID")]
    public string ErrorId
    {
        get { return InfractionErrorId; }
        set { InfractionErrorId = value; }
    }

    [XmlElement("EFFICIENCY_ERROR_TIME")]
    public string Time
    {
        get { return InfractionTime; }
        set { InfractionTime = value; }
    }

    [XmlElement("EFFICIENCY_ERROR_BODY")]
    public string Body
    {
        get { return InfractionBody; }
        set { InfractionBody = value; }
    }

    public override string ToString()
    {
        return "[EfficiencyHistoryLog: InfractionErrorId=" + ErrorId + ", InfractionTime=" + Time + ", InfractionBody=" + Body + "]";
    }
}
