/*
 * Sets the Image on this GameObject to the product's logo sprite. The sprite is taken from a logo
 * sprite atlas by the name stored under Product_LogoFileName in the configuration. The atlas is
 * requested from the GUI service once the bundle service is ready, either right away during
 * injection or on its OnServiceReady event. Apply runs when the atlas arrives through
 * HandleOnAtlasReady.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    [RequireComponent(typeof(Image))]
    public class HProductLogo : AbstractHComponent
    {
        IConfiguration _configuration;
        IBundleService _bundleService;
        SpriteAtlas productAtlas;

        [Inject]
        void Configure(IConfiguration _configuration, IGUIService _guiService, IBundleService _bundleService)
        {
            this._configuration = _configuration;
            this._bundleService = _bundleService;            

            if (_bundleService.IsServiceReady)
                productAtlas = _guiService.GetSpriteAtlas("HUD_GP_Logo_Atlas.spriteatlas", HandleOnAtlasReady);
            else _bundleService.OnServiceReady += OnServiceReady;
        }

        void OnServiceReady(IService service)
        {
            productAtlas = _guiService.GetSpriteAtlas("HUD_GP_Logo_Atlas.spriteatlas", HandleOnAtlasReady);
            Apply();
            // Unsubscribed after the first call so that later ready events do not request the
            // atlas again.
            _bundleService.OnServiceReady -= OnServiceReady;
        }

        void HandleOnAtlasReady(UnityEngine.Object atlas){
            productAtlas = (SpriteAtlas)atlas;
            Apply();
        }

        void Apply()
        {
            try
            {
                // A null atlas skips the lookup, and a missing sprite leaves the current image
                // unchanged. A KeyNotFoundException is logged instead of being thrown.
                Sprite productLogo = productAtlas?.GetSprite(_configuration.GetValue("Product_LogoFileName"));
                if (productLogo != null)
                    GetComponent<Image>().sprite = productLogo;
                
            }
            catch(KeyNotFoundException e) {
                Debug.LogError("Product without label for logo. " + e);
            }
        }

        public override void ShowComponent(object screenData)
        {
            
        }
	}
}
