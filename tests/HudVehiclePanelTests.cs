// The panels of the user vehicle's HUD data spawned by the in-game screen.
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;

public class HudVehiclePanelTests
{
    /// <summary>A panel prefab with a lights descriptor, registered under its name.</summary>
    private static GameObject LightsPanel(string name)
    {
        // The prefab has a lights descriptor with one beam image, so the in-game screen can build
        // a lights handler from it.
        var panel = new GameObject(name);
        var lights = panel.AddComponent<HDES_TP_Lights>();
        lights.BeamLights = HudScreenTests.Child(panel, "Beam").AddComponent<Image>();
        EngineHost.MakeAsset(panel);
        Resources.Register(name, panel);
        return panel;
    }

    [Fact]
    public void InGameScreenSpawnsTheVehiclesInGamePanelsAtTheirPlaceWithTheirComponents()
    {
        var sim = HudScreenTests.StartHud();
        var hud = ScriptableObject.CreateInstance<HUDVehicleData>();
        // The dashboard panel has a position and scale, which the spawned copy is expected to
        // keep.
        hud.Add(HUDVehicleData.PanelType.DASHBOARD);
        hud.Panels[HUDVehicleData.PanelType.DASHBOARD].Panel = LightsPanel("LightsPanel");
        hud.Panels[HUDVehicleData.PanelType.DASHBOARD].ShowInGameScreen = true;
        hud.Panels[HUDVehicleData.PanelType.DASHBOARD].LocalPosition = new Vector3(10, 20, 0);
        hud.Panels[HUDVehicleData.PanelType.DASHBOARD].LocalScale = Vector3.one * 2;
        hud.Add(HUDVehicleData.PanelType.INCLINOMETER);
        hud.Panels[HUDVehicleData.PanelType.INCLINOMETER].Panel = LightsPanel("OwnPanel");
        hud.Panels[HUDVehicleData.PanelType.INCLINOMETER].ShowInGameScreen = true;
        // With OverrideAutomaticSystem set, the inclinometer panel is not spawned, although
        // ShowInGameScreen is on.
        hud.Panels[HUDVehicleData.PanelType.INCLINOMETER].OverrideAutomaticSystem = true;
        // The HUD data is set on the user vehicle before the screen is shown, because the in-game
        // screen reads it when it is built.
        sim.Resolve<IVehicleService>().StaticInfo.UserVehicle.hudData = hud;
        HudScreenTests.ScreenPrefab<HSCR_InGameScreen>("InGame");

        var gui = sim.Resolve<IGUIService>();
        gui.ChangeScreen("InGame");

        var screen = gui.GetUIRoot().GetComponentInChildren<HSCR_InGameScreen>();
        var panel = screen.transform.Find("LightsPanel(Clone)");
        Assert.Equal(new Vector3(10, 20, 0), panel.localPosition);
        Assert.Equal(Vector3.one * 2, panel.localScale);
        // The lights descriptor on the copy gets its handler built, as for any screen descriptor.
        Assert.NotNull(panel.GetComponent<HCOM_LightsHandler>());
        // No clone is built for the overridden panel.
        Assert.Null(screen.transform.Find("OwnPanel(Clone)"));
    }
}
