using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.ZMS;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds what the HUD screens and widgets use: the map from each descriptor
/// type to the component types built for it (the file's common section, plus the simulation
/// section in simulation or the pi section on the instructor's station and in replay).
/// </summary>
public class HUDInstaller : Installer
{
    public const string DefaultPath = "/configuration/hud/DescriptorsToHandler.xml";

    public override void InstallBindings()
    {
        var mapping = new Dictionary<string, string>();
        using (var reader = File.OpenRead(Application.dataPath + DefaultPath))
        {
            var file = (DescriptorsToHandler)new XmlSerializer(typeof(DescriptorsToHandler)).Deserialize(reader);
            Add(mapping, file.Common);
            Add(mapping, SimMode.IsSimulationMode() || SimMode.IsTrainingManagerMode() ? file.Simulation : file.Pi);
        }
        Container.Bind<Dictionary<string, string>>().WithId("descriptorsToComponents").FromInstance(mapping);
    }

    private static void Add(Dictionary<string, string> mapping, BaseParam[] section)
    {
        if (section == null) return;
        foreach (var param in section) mapping[param.key] = param.value;
    }
}
