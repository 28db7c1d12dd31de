// notes/services1.md J8-J14, services2.md J1-J2, top.md J10: the camera services, pivots and screens.
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using Xunit;

public class CameraTests
{
    private static void Screens(params (int display, ScreenConfiguration.ScreenPosition position)[] screens)
    {
        var layout = ScriptableObject.CreateInstance<ScreensConfiguration>();
        foreach (var (display, position) in screens)
            layout.screens.Add(new ScreenConfiguration { displayIndex = display, resolution = new Vector2(1920, 1080), screenPosition = position });
        Resources.Register("Test/Screens", layout);
    }

    [Fact]
    public void ThreeScreensOnOneDisplaySplitItsViewportInListOrder()
    {
        var sim = Simulation.Start(() => Screens((0, ScreenConfiguration.ScreenPosition.Left), (0, ScreenConfiguration.ScreenPosition.Main), (0, ScreenConfiguration.ScreenPosition.Right)),
            ("Product_Screens_Configuration", "Test/Screens"));
        var screens = (GlobalCameraService)sim.Resolve<IGlobalCameraService>();
        var camera = new GameObject("View").AddComponent<Camera>();

        screens.SetViewportRect(camera, ScreenConfiguration.ScreenPosition.Main);

        Assert.True(screens.IsServiceReady);
        Assert.False(screens.IsMultiDisplay);
        Assert.Equal(3, screens.NumLogicScreens());
        Assert.Equal(1f / 3, camera.rect.x, 4);
        Assert.Equal(1f / 3, camera.rect.width, 4);
        Assert.Equal(5760, screens.FullWidth(new List<ScreenConfiguration.ScreenPosition> { ScreenConfiguration.ScreenPosition.Left, ScreenConfiguration.ScreenPosition.Main, ScreenConfiguration.ScreenPosition.Right }));
    }

    [Fact]
    public void ScreensOnSeveralDisplaysFillTheirDisplayAndPoolOneCameraPerDisplay()
    {
        var sim = Simulation.Start(() => Screens((0, ScreenConfiguration.ScreenPosition.Main), (1, ScreenConfiguration.ScreenPosition.Right)),
            ("Product_Screens_Configuration", "Test/Screens"));
        var screens = (GlobalCameraService)sim.Resolve<IGlobalCameraService>();
        var camera = new GameObject("View").AddComponent<Camera>();

        screens.SetViewportRect(camera, ScreenConfiguration.ScreenPosition.Right);
        screens.SetDisplay(camera, ScreenConfiguration.ScreenPosition.Right);
        var hud = screens.GetCamera(1, MDCameraType.HUD);
        hud.enabled = false;

        Assert.True(screens.IsMultiDisplay);
        Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
        Assert.Equal(1, camera.targetDisplay);
        Assert.Equal("Camera_1_HUD", hud.name);
        Assert.Equal(1, hud.targetDisplay);
        Assert.Same(hud, screens.GetCamera(1, MDCameraType.HUD));
        Assert.True(hud.enabled);
        Assert.NotSame(hud, screens.GetCamera(1, MDCameraType.GAME));
    }
}
