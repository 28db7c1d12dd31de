/*
 * Connects the image-based fuel bar to the data bus. A fill rate change repaints the bar while the
 * engine runs with the key at 0 or above. An ignition change repaints the bar, or greys it at -1,
 * and starting the engine replays the stored ignition key. When the image array is empty, the fill
 * rate subscription is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Component control for images in panel displayed at Hud
 */

namespace TellaDor.HUD
{
    public class HCOM_GasolineByImageHandler : GenericPanelHandler
    {
        private HDES_GP_GasolineByImage _descriptor;
        private GasolineByImageHandler _gasolineByImageHandler;
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_GP_GasolineByImage)descriptor;
            base.InitializeComponent(screen, descriptor);
            _gasolineByImageHandler = new GasolineByImageHandler(_descriptor, _descriptor.gasolineImages.totalImages);
            Initialized = true;
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _gasolineByImageHandler.SetInitialValues();
        }
        
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            if (_descriptor.gasolineImages.totalImages.Length == 0) return;
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, OnFillRate);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.gasolineImages.totalImages.Length == 0) return;
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, OnFillRate);
        }

        /// <summary>
        /// NeedleValueFor reads the current fill rate from the bus, and SetGasolineQuantity
        /// multiplies it by the image count to decide how many images to light.
        /// </summary>
        private void OnFillRate(DataBusObject dataBusObject)
        {
            if (_descriptor.gasolineImages.totalImages.Length == 0) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                _gasolineByImageHandler.SetGasolineQuantity(NeedleValueFor(DataBusKey.FillRate));
            }            
        }

        /// <summary>
        /// There is no empty-array check here; with no images, both calls loop over nothing.
        /// </summary>
        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            KeyState = (int)dataBusObject.Value;            
            if (KeyState >= 0)
            {
                _gasolineByImageHandler.SetGasolineQuantity(NeedleValueFor(DataBusKey.FillRate));
            }
            else if (KeyState == -1)
            {
                _gasolineByImageHandler.SetInitialValues();
            }
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool) dataBusObject.Value;
            if (IsEngineRunning)
                OnIgnitionKey(new DataBusObject(DataBusKey.IgnitionKey, this.GetValue<int>(DataBusKey.IgnitionKey, 0)));
        }
    }
}
