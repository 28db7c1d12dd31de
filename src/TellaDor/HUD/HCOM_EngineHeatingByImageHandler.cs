/*
 * Connects the image-based engine heating row to the data bus. It subscribes to engine temperature
 * changes, refreshes the lit image on temperature, ignition and engine-running events, and greys
 * the row when the key state is -1. When the image array is empty, the temperature subscription is
 * skipped and the temperature handler returns at once.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Component control for images in panel displayed at Hud
 */

namespace TellaDor.HUD
{
    public class HCOM_EngineHeatingByImageHandler : GenericPanelHandler
    {
        private HDES_GP_EngineHeatingByImage _descriptor;
        private EngineHeatingByImageHandler _engineHeatingByImageHandler;
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_GP_EngineHeatingByImage)descriptor;
            base.InitializeComponent(screen, descriptor);
            _engineHeatingByImageHandler = new EngineHeatingByImageHandler(_descriptor, _descriptor.engineHeatingImages.totalImages);
            Initialized = true;
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _engineHeatingByImageHandler.SetInitialValues();
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            if (_descriptor.engineHeatingImages.totalImages.Length == 0) return;
            databus.SubscribeOnChangeValue(DataBusKey.EngineTemperature, OnEngineTemperature);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.engineHeatingImages.totalImages.Length == 0) return;
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineTemperature, OnEngineTemperature);
        }

        /// <summary>
        /// A temperature change repaints the row only while the engine runs and the key is at 0 or
        /// above. NeedleValueFor reads the current bus value for the key and does not use the event
        /// payload.
        /// </summary>
        private void OnEngineTemperature(DataBusObject dataBusObject)
        {
            if (_descriptor.engineHeatingImages.totalImages.Length == 0) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                _engineHeatingByImageHandler.SetSetEngineHeatingValue(NeedleValueFor(DataBusKey.EngineTemperature));
            }
        }

        /// <summary>
        /// Replaces the base handler. A key of 0 or above shows the current temperature even with
        /// the engine off, -1 greys the row, and any lower key value leaves the images as they are.
        /// </summary>
        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            KeyState = (int)dataBusObject.Value;
            if (KeyState >= 0)
            {
                if (_descriptor.engineHeatingImages.totalImages.Length != 0)
                {
                    _engineHeatingByImageHandler.SetSetEngineHeatingValue(NeedleValueFor(DataBusKey.EngineTemperature));
                }
            }
            else if (KeyState == -1)
            {
                _engineHeatingByImageHandler.SetInitialValues();
            }
        }

        /// <summary>
        /// When the engine starts, the stored ignition key value (default 0) is replayed through
        /// OnIgnitionKey so the row refreshes at once.
        /// </summary>
        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool)dataBusObject.Value;
            if (IsEngineRunning)
                OnIgnitionKey(new DataBusObject(DataBusKey.IgnitionKey, this.GetValue<int>(DataBusKey.IgnitionKey, 0)));
        }
    }
}
