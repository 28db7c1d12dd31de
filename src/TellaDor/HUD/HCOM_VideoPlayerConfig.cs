/*
 * Plays a fixed video from StreamingAssets across the product's screens: each ShowComponent builds
 * a render texture 1920 pixels wide per screen and 1080 high, routes the VideoPlayer into it and
 * shows it through the RawImage. The descriptor given to InitializeComponent supplies every UI
 * reference, so it must be an HDES_VideoPlayerConfig before ShowComponent runs.
 */
using TellaDor.Configuration;
using UnityEngine;
using Zenject;
using TellaDor.HUD;

namespace TellaDor.HUD
{
    // Componente que gestiona la reproduccin de un video
    public class HCOM_VideoPlayerConfig : AbstractHComponent
    {
        [Inject]
        protected IConfiguration _configuration;

        private const int RESOLUTION_WIDTH = 1920;
        private const int RESOLUTION_HEIGHT = 1080;

        protected HDES_VideoPlayerConfig videoPlayerConfigDesc;

        private RenderTexture _renderTexture;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            videoPlayerConfigDesc = descriptor as HDES_VideoPlayerConfig;
        }


        public override void ShowComponent(object screenData)
        {
            // Set on every show, overriding any path already stored in the descriptor.
            videoPlayerConfigDesc.videoPath = Application.streamingAssetsPath + "/VideoScreen/VideoScreen.mp4";
            videoPlayerConfigDesc.videoPlayer.url = videoPlayerConfigDesc.videoPath;

            int numeroPantallas;
            int hasDashboarScreen;
            // With 3 screens and the dashboard flag equal to 1 the video spans 2 screens; any
            // other flag value leaves the count unchanged.
            if (_configuration.TryGetValue("Product_Screen_Number", out numeroPantallas))
            {
                if (_configuration.TryGetValue("Configuration_HasDashboardScreen", out hasDashboarScreen) && hasDashboarScreen == 1)
                    numeroPantallas--;
            }

            // For example, 2 screens give a 3840x1080 texture.
            int width = numeroPantallas * RESOLUTION_WIDTH;
            int height = RESOLUTION_HEIGHT;
            // A new render texture is created on every show; the previous one, kept by the first
            // component on the panel, is released here.
            var owner = GetComponent<HCOM_VideoPlayerConfig>();
            if (owner._renderTexture != null)
            {
                owner._renderTexture.Release();
                Object.Destroy(owner._renderTexture);
            }
            // 16-bit depth buffer, 32-bit ARGB colour.
            RenderTexture renderTexture = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
            owner._renderTexture = renderTexture;
            renderTexture.Create();

            videoPlayerConfigDesc.videoPlayer.targetTexture = renderTexture;
            videoPlayerConfigDesc.rawImage.texture = renderTexture;
            videoPlayerConfigDesc.rectTransform.sizeDelta = new Vector2(width, height);

            // Order 1 draws this canvas above canvases with a lower order on the same sorting
            // layer.
            videoPlayerConfigDesc.canvas.sortingOrder = 1;
        }


    }

    //------------------------------------------------------------------------------------------------------------------
    // DESCRIPTOR
    // Clase que encapsula los datos del descriptor
    public class HDES_VideoPlayerConfig : AbstractHComponentDescriptor
    {
        /// <summary>
        /// References set on the prefab; ShowComponent resizes this rect and points the player,
        /// image and canvas at the new texture.
        /// </summary>
        public RectTransform rectTransform;
        public UnityEngine.Video.VideoPlayer videoPlayer;
        public UnityEngine.UI.RawImage rawImage;

        public Canvas canvas;

        public string videoPath;

    }
}
