// Label localisation through ILocalizationService.
using System.IO;
using TellaDor.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LabelLocalizationTests
{
    private static Simulation StartInLabelsLanguage()
    {
        // The engine host is reset before the start. The language is given as a path relative to
        // configuration/localization that points at the test's labels folder, so the service loads
        // those texts.
        EngineHost.Reset();
        var language = Path.GetRelativePath(Application.dataPath + "/configuration/localization", Simulation.Data("localization/labels"));
        return Simulation.Start(("Configuration_Language", language));
    }

    [Fact]
    public void LabelsAndDropdownOptionsAreReplacedByTheirTextsWhenInjected()
    {
        var sim = StartInLabelsLanguage();
        var title = new GameObject("Title");
        title.AddComponent<Text>().text = "menu_start";
        title.AddComponent<HLocalizableLabel>().inAllCaps = true;
        var menu = new GameObject("Menu");
        var dropdown = menu.AddComponent<Dropdown>();
        dropdown.options.Add(new Dropdown.OptionData("gear_auto"));
        dropdown.options.Add(new Dropdown.OptionData("no_such_key"));
        menu.AddComponent<HLocalizableDropdown>();
        var exit = new GameObject("Exit");
        exit.AddComponent<TextMeshProUGUI>().text = "menu_exit";
        exit.AddComponent<HLocalizableTextMeshProLabel>().OnlyFirstInCap = true;

        // Localisation happens when each object is injected, so no frame has to run before the
        // asserts.
        sim.Container.InjectGameObject(title);
        sim.Container.InjectGameObject(menu);
        sim.Container.InjectGameObject(exit);

        // inAllCaps upper-cases the whole text. A dropdown option with no text for its key keeps
        // the key as it is. OnlyFirstInCap leaves only the first letter in upper case.
        Assert.Equal("EMPEZAR EJERCICIO", title.GetComponent<Text>().text);
        Assert.Equal(new[] { "Automática", "no_such_key" }, dropdown.options.ConvertAll(o => o.text));
        Assert.Equal("Salir", exit.GetComponent<TextMeshProUGUI>().text);
    }
}
