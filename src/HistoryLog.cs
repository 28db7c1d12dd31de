/*
 * Converts an InfractionEventData into display strings: a three-digit id, an mm:ss time, the
 * category name, a count and, when a localization service is given, the localized body. Every
 * property here is XmlIgnore, so only what a subclass re-exposes under its own element name is
 * serialized; the shown subclasses do not re-expose category or counter.
 */
using System;
using System.Xml.Serialization;
using TellaDor.Services.Infraction;
using TellaDor.Services;

/// <summary>
/// Clase base donde se guarda
/// la información por cada histórico
/// de seguridad.
/// 
/// </summary> 
[Serializable]
public class HistoryLog : EventLog
{
    public HistoryLog() { }
    public HistoryLog(InfractionEventData infraction) : base(infraction)
    {
        // Casts the id to int and pads it to three digits, so 5 gives 005.
        InfractionErrorId = ((int)infraction.Id).ToString("000");
        // Hours are dropped: 3725 s is 1 h 2 min 5 s and is shown as 02:05.
        TimeSpan timeSpan = TimeSpan.FromSeconds(infraction.Time);
        InfractionTime = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        InfractionErrorCategory = infraction.Category.ToString();
        InfractionErrorCounter = infraction.Count;
    }

    public HistoryLog(InfractionEventData infraction, ILocalizationService localization) : base(infraction)
    {
        InfractionErrorId = ((int)infraction.Id).ToString("000");
        TimeSpan timeSpan = TimeSpan.FromSeconds(infraction.Time);
        InfractionTime = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        InfractionErrorCategory = infraction.Category.ToString();
        // The only place Body is set; the single-argument constructor leaves it null.
        InfractionBody = localization.Get(infraction.LocutionKey);
        InfractionErrorCounter = infraction.Count;
    }

    [XmlIgnore]
    public string InfractionErrorCategory { get; set; }
    [XmlIgnore]
    public int InfractionErrorCounter { get; set; }
    [XmlIgnore]
    public string InfractionErrorId { get; set; }
    [XmlIgnore]
    public string InfractionTime { get; set; }
    [XmlIgnore]
    public string InfractionBody { get; set; }

    public override string ToString()
    {
        return "[InfractionHistoryLog: InfractionErrorId=" + InfractionErrorId + ", InfractionTime=" + InfractionTime + ", InfractionBody=" + InfractionBody + "]";
    }
}
