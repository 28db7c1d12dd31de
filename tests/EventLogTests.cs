// Event, infraction and history log records.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using Xunit;

public class EventLogTests
{
    [Fact]
    public void InfractionAndEventRecordsCarryIdTimeAndLocalisedBodyIntoTheirXml()
    {
        var sim = Simulation.Start();
        var localization = sim.Resolve<ILocalizationService>();
        // Times are given in seconds: 3725 is read back as 02:05 and 65.5 as 01:05, so the stored
        // time shows minutes and seconds with whole hours left out and the fraction dropped.
        var infraction = new InfractionEventData(InfractionId.ConeCollision, Category.Security, 2, "cone_hit", 3725f, 5);

        var security = new SecurityHistoryLog(infraction, localization);
        var environment = new EnvironmentHistoryLog(7, "fog_on", 65.5f, localization);

        Assert.Same(infraction, security.GetEvent<InfractionEventData>());
        // Ids are written as three zero-padded digits, as 7 becomes 007; the body is the
        // localisation key as passed, and the infraction counter comes from the infraction's own
        // counter.
        Assert.Equal(("003", "02:05", "cone_hit", 2), (security.ErrorId, security.Time, security.Body, security.InfractionErrorCounter));
        Assert.Equal(("007", "01:05", "fog_on"), (environment.Id, environment.Time, environment.Body));

        var xml = new StringWriter();
        // The derived environment type has to be passed as an extra type for the array to
        // serialise; the security record comes out as an EventLog element holding
        // SECURITY_ERROR_ID, and the last node holds the environment record's EVENT_TIME.
        new XmlSerializer(typeof(EventLog[]), new[] { typeof(EnvironmentHistoryLog) }).Serialize(xml, new EventLog[] { security, environment });
        var root = XDocument.Parse(xml.ToString()).Root;
        Assert.Equal("003", (string)root.Element("EventLog").Element("SECURITY_ERROR_ID"));
        Assert.Equal("01:05", (string)((System.Xml.Linq.XElement)root.LastNode).Element("EVENT_TIME"));
    }
}

public class BreakdownHistoryTests
{
    [Fact]
    public void ABreakdownOfTheVehicleGivesItsHistoryEntry()
    {
        var sim = Simulation.Start();
        // Three frames let the vehicle come up before the puncture button is pressed; two more let
        // the breakdown reach the log with id 002 and time 00:00.
        UnityEngine.EngineHost.RunFrames(3);
        Rewired.ReInput.SetButton(StartVehicle.PunctureButton, true);
        UnityEngine.EngineHost.RunFrames(2);
        Assert.Contains(sim.Log, line => line.Contains("breakdown Puncture [BreakdownHistoryLog: Id=002, Time=00:00, Body=Puncture]"));
    }
}

public class SerializeDictionaryTests
{
    [Fact]
    public void PairsSurviveTheRoundTripThroughTheTwoLists()
    {
        // The dictionary keeps its pairs in two parallel lists for serialisation:
        // OnBeforeSerialize fills them, and OnAfterDeserialize rebuilds the pairs from them, which
        // then enumerate in insertion order, fog before rain.
        var saved = new Assets.tellador.CommonTools.Utils.SerializeDictionary<string, int> { { "fog", 2 }, { "rain", 5 } };
        saved.OnBeforeSerialize();
        var loaded = new Assets.tellador.CommonTools.Utils.SerializeDictionary<string, int> { _keys = saved._keys, _values = saved._values };

        loaded.OnAfterDeserialize();

        Assert.Equal(5, loaded["rain"]);
        Assert.Equal(new[] { ("fog", 2), ("rain", 5) }, loaded.Select(p => (p.Key, p.Value)));
    }
}
