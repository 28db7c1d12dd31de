// notes/hud.md J1, J9, J10, J20: HUD screens built by the GUI service, their components, messages and progress.
using System.IO;
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudScreenTests
{
    /// <summary>The screens inject the global camera service; the camera area binds it.</summary>
    internal class Cameras : IGlobalCameraService
    {
        public string ServiceName => "Cameras";
        public bool IsServiceReady => true;
        public bool IsMultiDisplay => false;
        public int NumLogicScreens() => 1;
        public void GlobalInitialization() { }
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
    }

    internal static Simulation StartHud(params (string, string)[] settings)
    {
        var sim = Simulation.Start(settings);
        if (!sim.Container.HasBinding<IGlobalCameraService>()) sim.Container.Bind<IGlobalCameraService>().FromInstance(new Cameras());
        return sim;
    }

    internal static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>A screen prefab of the given screen type, registered under its name.</summary>
    internal static GameObject ScreenPrefab<T>(string name) where T : Component
    {
        var screen = new GameObject(name);
        screen.AddComponent<T>();
        EngineHost.MakeAsset(screen);
        Resources.Register(name, screen);
        return screen;
    }

    internal static HDES_IG_IndicationsPanel IndicationsPanel(GameObject screen)
    {
        var panel = Child(screen, "Indications");
        var descriptor = panel.AddComponent<HDES_IG_IndicationsPanel>();
        descriptor.indicationBody = panel.AddComponent<CanvasGroup>();
        descriptor.indicationText = Child(panel, "Text").AddComponent<Text>();
        descriptor.indicationImage = Child(panel, "Icon").AddComponent<Image>();
        return descriptor;
    }

    private static Simulation StartInLabelsLanguage()
    {
        EngineHost.Reset();
        var language = Path.GetRelativePath(Application.dataPath + "/configuration/localization", Simulation.Data("localization/labels"));
        return StartHud(("Configuration_Language", language));
    }

    [Fact]
    public void ChangingScreenBuildsTheComponentsOfItsDescriptors()
    {
        var sim = StartHud();
        var prefab = ScreenPrefab<HSCR_Empty>("TestScreen");
        IndicationsPanel(prefab).indicationBody.alpha = 1;
        Child(prefab, "Replay").AddComponent<HDES_Replay>();
        var gui = sim.Resolve<IGUIService>();

        gui.ChangeScreen("TestScreen");
        EngineHost.RunFrames(1);

        var screen = gui.GetUIRoot().GetComponentInChildren<HSCR_Empty>();
        var panel = screen.GetComponentInChildren<HCOM_IG_IndicationsPanel>();
        Assert.NotNull(panel);
        Assert.Equal(0, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Contains("Handler doesn't exists for descriptor [TellaDor.HUD.HDES_Replay]", sim.Log);
        Assert.Equal("TestScreen", sim.Resolve<PseudoSimescarGUIService>().CurrentScreenName);
    }

    [Fact]
    public void AMessageGoesToTheCurrentScreensIndicationPanelAndHidesLater()
    {
        var sim = StartInLabelsLanguage();
        IndicationsPanel(ScreenPrefab<HSCR_InterludeScreen>("Interlude"));
        var gui = sim.Resolve<IGUIService>();
        gui.ChangeScreen("Interlude");

        gui.ShowMessage(new IndicationMessageData("menu_start", "", null, 1f));

        var body = gui.GetUIRoot().GetComponentInChildren<HDES_IG_IndicationsPanel>();
        Assert.Equal("Empezar ejercicio", body.indicationText.text);
        Assert.Equal(1, body.indicationBody.alpha);
        EngineHost.RunFrames(60);
        Assert.Equal(0, body.indicationBody.alpha);
    }

    [Fact]
    public void TheLoadingScreenNamesTheBundleBeingLoaded()
    {
        var sim = StartHud();
        var prefab = ScreenPrefab<HSCR_LoadingSimulatorScreen>("LoadingScreen");
        var loading = prefab.GetComponent<HSCR_LoadingSimulatorScreen>();
        loading.progressBar = Child(prefab, "Progress").AddComponent<Scrollbar>();
        loading.labelInformation = Child(prefab, "Label").AddComponent<Text>();
        var data = ScriptableObject.CreateInstance<GlobalOrchestratorScreenData>();
        data.GlobalOrchestrator = sim.Resolve<GlobalOrchestratorFromList>();
        var gui = sim.Resolve<IGUIService>();
        gui.ChangeScreen("LoadingScreen", data);

        sim.Resolve<IBundleService>().LoadAsset("Cone.prefab", _ => { });

        var shown = gui.GetUIRoot().GetComponentInChildren<HSCR_LoadingSimulatorScreen>();
        Assert.Equal("Bundle : Cone.prefab", shown.labelInformation.text);
    }
}
