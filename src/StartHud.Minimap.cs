using minimap;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.SceneryService;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The instructor's minimap: the service's prefab (its minimap with the map's camera and the
/// vehicle relocation, its two icons), the minimap panel of the instructor's screen, hidden until
/// the camera panel's minimap toggle shows it, and the scenery's minimap layers.
/// </summary>
public static partial class StartHud
{
    private static GameObject MinimapServicePrefab()
    {
        var minimap = Panel("Minimap");
        minimap.AddComponent<LogicMinimap>().MinimapCamera = minimap.AddComponent<Camera>();
        minimap.AddComponent<MinimapUserVehicleRelocation>();
        var service = Panel("MiniMapService");
        StartScene.Serialize(service.AddComponent<MiniMapService>(), "_miniMapPrefab", minimap);
        StartScene.Serialize(service.GetComponent<MiniMapService>(), "_playerIcon", new bl_MMItemInfo());
        StartScene.Serialize(service.GetComponent<MiniMapService>(), "_instructorIcon", new bl_MMItemInfo());
        var layers = ScriptableObject.CreateInstance<MinimapSetting>();
        layers.MinimapLayers = ~0;
        Resources.Register("Settings/Minimap", layers);
        return service;
    }

    private static void AddMinimapPanel(GameObject screen)
    {
        var panel = Child(screen, "MinimapPanel").AddComponent<HDES_IG_MinimapPanel>();
        panel.RootPanel = panel.gameObject.AddComponent<RectTransform>();
        var group = panel.gameObject.AddComponent<CanvasGroup>();
        (group.alpha, group.interactable, group.blocksRaycasts) = (0f, false, false);
        panel.Background = Lamp(panel.gameObject, "Background").gameObject;
        panel.Background.AddComponent<RectTransform>();
        panel.miniMapCanvas = panel.gameObject.AddComponent<Canvas>();
        panel.DragArea = Child(panel.gameObject, "DragArea");
        panel.DragArea.AddComponent<MinimapDragArea>();
    }
}
