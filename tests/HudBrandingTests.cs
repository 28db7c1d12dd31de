// The product logo from the logo atlas and the video screen spanning the monitors.
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class HudBrandingTests
{
    /// <summary>
    /// Builds a Welcome screen prefab with a logo child and a video child, then checks both only
    /// after the screen change and two engine frames.
    /// </summary>
    [Fact]
    public void TheScreenShowsTheProductsLogoAndAVideoAcrossTheHudMonitors()
    {
        var sim = HudScreenTests.StartHud(("Product_LogoFileName", "logo_trucks"), ("Product_Screen_Number", "3"), ("Configuration_HasDashboardScreen", "1"));
        var atlas = new SpriteAtlas();
        var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        // The sprite takes its name from the Product_LogoFileName setting. The assertion expects
        // the image to show a clone of it, named logo_trucks(Clone).
        sprite.name = "logo_trucks";
        atlas.Add(sprite);
        // The atlas is registered under the name the logo is expected to load; without it the logo
        // image would have no sprite to take.
        Resources.Register("HUD_GP_Logo_Atlas.spriteatlas", atlas);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Welcome");
        var logo = HudScreenTests.Child(prefab, "Logo");
        logo.AddComponent<Image>();
        logo.AddComponent<HProductLogo>();
        var video = HudScreenTests.Child(prefab, "Video");
        var d = video.AddComponent<HDES_VideoPlayerConfig>();
        d.rectTransform = video.AddComponent<RectTransform>();
        d.videoPlayer = video.AddComponent<VideoPlayer>();
        d.rawImage = HudScreenTests.Child(video, "Image").AddComponent<RawImage>();
        d.canvas = video.AddComponent<Canvas>();
        var gui = sim.Resolve<IGUIService>();
        // An atlas asked for just before, in the same frame, leaves the logo its own atlas.
        Resources.Register("HUD_GP_CommonAtlas.spriteatlas", new SpriteAtlas());
        gui.GetSpriteAtlas("HUD_GP_CommonAtlas.spriteatlas", common => { });

        gui.ChangeScreen("Welcome");
        EngineHost.RunFrames(2);

        Assert.Equal("logo_trucks(Clone)", gui.GetUIRoot().GetComponentInChildren<HProductLogo>().GetComponent<Image>().sprite.name);
        var shown = gui.GetUIRoot().GetComponentInChildren<HDES_VideoPlayerConfig>();
        // The video must load VideoScreen.mp4 from streaming assets and render into a texture 3840
        // wide, with Product_Screen_Number set to 3.
        Assert.Equal(Application.streamingAssetsPath + "/VideoScreen/VideoScreen.mp4", shown.videoPlayer.url);
        Assert.Equal(3840, shown.videoPlayer.targetTexture.width);
        // Assert.Same requires the raw image to display the very texture object the player renders
        // into, not merely an equal one.
        Assert.Same(shown.videoPlayer.targetTexture, shown.rawImage.texture);
    }
}
