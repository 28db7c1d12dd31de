/*
 * Drives a UI slider from the engine temperature on the data bus, writing it only while the engine
 * is running and the ignition key is at Accessories or above. Temperature changes, ignition key
 * changes and engine-running changes all lead to SetEngineHeatingValue, which rereads the
 * temperature from the bus. Turning the key to Off resets the slider to zero through
 * SetInitialValues. The overrides below all dereference _descriptor, so it has to be assigned
 * before any of them runs.
 */
using UnityEngine;
namespace TellaDor.HUD
{
    /// <summary>
    /// Description: Displays the engine heating value on the heating bar
    /// Composition: Bar, value
    /// </summary>
    public class HCOM_GP_HeatingSlider : GenericPanelHandler
    {
        /// <summary>
        /// Assigned with a hard cast, so a descriptor of another type throws InvalidCastException.
        /// Its heatingSlider may be null, and every caller checks for that before touching the
        /// slider.
        /// </summary>
        HDES_GP_HeatingSlider _descriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_GP_HeatingSlider)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            if (_descriptor.heatingSlider != null)
                databus.SubscribeOnChangeValue(DataBusKey.EngineTemperature, OnEngineTemperature);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            if (_descriptor.heatingSlider != null)
                _descriptor.heatingSlider.value = 0;
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.heatingSlider != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.EngineTemperature, OnEngineTemperature);
        }

        void OnEngineTemperature(DataBusObject dataBusObject)
        {
            if (_descriptor.heatingSlider == null)
                return;

            // Both conditions read state that OnIgnitionKey and OnEngineRunning update. The event
            // payload is ignored and the value is read again from the bus.
            if (IsEngineRunning && KeyState >= IgnitionStateType.Accessories)
            {
                SetEngineHeatingValue(databus.Read<float>(DataBusKey.EngineTemperature));
            }
        }

        void SetEngineHeatingValue(float value)
        {
            _descriptor.heatingSlider.value = value;
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            // Key positions between Off and Accessories fall through both branches and leave the
            // slider as it is.
            KeyState = (int)dataBusObject.Value;

            if (KeyState >= IgnitionStateType.Accessories)
            {
                if (_descriptor.heatingSlider != null)
                {
                    SetEngineHeatingValue(databus.Read<float>(DataBusKey.EngineTemperature));
                }
            }
            else if (KeyState == IgnitionStateType.Off)
            {
                SetInitialValues();
            }
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool)dataBusObject.Value;
            // When the engine starts, the current ignition key is replayed as a new bus event,
            // with Accessories as the fallback given to GetValue. The slider is then refreshed at
            // once instead of waiting for the next temperature change.
            if (IsEngineRunning)
                OnIgnitionKey(new DataBusObject(DataBusKey.IgnitionKey, GetValue(DataBusKey.IgnitionKey, IgnitionStateType.Accessories)));

        }
    }
}
