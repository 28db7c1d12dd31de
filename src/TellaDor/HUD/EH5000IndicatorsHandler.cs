/*
 * Drives four EH5000 gauge sliders (water temperature, oil pressure, oil temperature, fuel) and
 * their bar images. The three engine gauges do not read sensor values. Instead, Update eases them
 * each frame toward simulated targets that OnVehicleBreakdown sets from Breakdown messages. The
 * fuel slider eases toward the bus FillRate. All slider motion pauses while _keyState is -1 or the
 * startup animation is running, and each engine gauge gets its own random easing rate in Awake.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using VehiclePhysics;
using System.Numerics;
using Component = UnityEngine.Component;
using Vector3 = UnityEngine.Vector3;

namespace TellaDor.HUD
{
    ///<sumary>
    /// Handle indicator icons info and animations
    ///</sumary>
    public class EH5000IndicatorsHandler : MSPIndicatorsHandler
    {
        #region PROTECTED FIELDS

        protected HDES_EH5000_Indicators _descIndicators;

        #endregion

        #region PRIVATE FIELDS

        private float _waterSliderIncreasingRate;
        private float _oilPressureSliderIncreasingRate;
        private float _oilTemperatureSliderIncreasingRate;

        #endregion

        #region MONOBEHAVIOURS


        public override void Awake()
        {
            base.Awake();

            // Range(0.85f, 1f) scales the per-frame Lerp factor, so a lower rate makes that gauge
            // settle a little more slowly than the others.
            _waterSliderIncreasingRate = UnityEngine.Random.Range(0.85f, 1f);
            _oilPressureSliderIncreasingRate = UnityEngine.Random.Range(0.85f, 1f);
            _oilTemperatureSliderIncreasingRate = UnityEngine.Random.Range(0.85f, 1f);
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descIndicators = GetComponent<HDES_EH5000_Indicators>();
            base.InitializeComponent(screen, descriptor);
            ForceDisplayIndicators(false);
        }

        public void Update()
        {
            if (_keyState != -1 && !_isInitialAnimation)
            {
                // Lerp with t = deltaTime * rate moves a fixed share of the remaining gap each
                // frame, so values approach the target without overshooting. For example,
                // deltaTime 0.02 and rate 0.9 give t 0.018, so a slider at 0.2 heading to 1 moves
                // to about 0.214.
                _descIndicators.waterTemperatureSlider.value = Mathf.Lerp(_descIndicators.waterTemperatureSlider.value, _fakeCoolingLiquidTemperature,
                    Time.deltaTime * _waterSliderIncreasingRate);
                _descIndicators.oilPressureSlider.value = Mathf.Lerp(_descIndicators.oilPressureSlider.value, _fakeOilPressure,
                    Time.deltaTime * _oilPressureSliderIncreasingRate);
                _descIndicators.oilTemperatureSlider.value = Mathf.Lerp(_descIndicators.oilTemperatureSlider.value, _fakeOilTempereature,
                    Time.deltaTime * _oilTemperatureSliderIncreasingRate);
                
                // Polls FillRate every frame, with 0 as the default. The change subscription alone
                // would stop the easing as soon as the value stops changing.
                UpdateFuelSlider(new DataBusObject(DataBusKey.FillRate, GetValue(DataBusKey.FillRate,0f)));
            }
        }


        #endregion

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.FillRate,UpdateFuelSlider);
            // Subscribed on write rather than on change, so every Breakdown message is handled
            // even when it equals the previous one.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown,OnVehicleBreakdown);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate,UpdateFuelSlider);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown,OnVehicleBreakdown);
        }

        /// <summary>
        /// Empty: in this class gauge visibility is set through ForceDisplayIndicators.
        /// </summary>
        protected override void DisplayIndications(bool state)
        {
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            EnableSliderComponents(_descIndicators.waterTempBar,_descIndicators.waterTemperatureSlider,state);    
            EnableSliderComponents(_descIndicators.oilPressureBar,_descIndicators.oilPressureSlider,state);    
            EnableSliderComponents(_descIndicators.oilTemperatureBar,_descIndicators.oilTemperatureSlider,state);    
            EnableSliderComponents(_descIndicators.fuelLevelBar,_descIndicators.fuelLevelSlider,state);    
        }

        /// <summary>
        /// Shows or hides every bar image plus the slider's own image. The slider value itself is
        /// left untouched.
        /// </summary>
        void EnableSliderComponents(Image[] components, VehiclePhysics.UI.SetableSlider slider, bool state)
        {
            for (int i = 0; i < components.Length; i++)
            {
                SetActive(components[i],state);
            }
            SetActive(slider.image,state);
        }
        
        
        protected void UpdateFuelSlider(DataBusObject dataBusObject) {
            if (_keyState != -1 && !_isInitialAnimation)
            {
                float fillRate = (float)dataBusObject.Value;
                // Uses t = deltaTime with no rate factor. The bus value must be a boxed float or
                // the cast throws.
                _descIndicators.fuelLevelSlider.value = Mathf.Lerp(_descIndicators.fuelLevelSlider.value, fillRate, Time.deltaTime);
            }
        }
    
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
            {
                var breakdown = (dataBusObject.Value as VehicleDynamics.Breakdown.Breakdown);


                if (breakdown.Id is VehicleDynamics.Breakdown.Id.HighCoolingLiquidTemperature)
                {
                    // A fault drives the target to an end of the scale: 1 for high temperatures, 0
                    // for missing feedback or low pressure. Clearing the fault picks a fresh
                    // normal target between 0.5 and 0.6.
                    if (breakdown.IsBrokenDown)
                        _fakeCoolingLiquidTemperature = 1f;
                    if (!breakdown.IsBrokenDown)
                        _fakeCoolingLiquidTemperature = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
                }

                if (breakdown.Id is VehicleDynamics.Breakdown.Id.MissingCoolingLiquidTemperatureFeedback)
                {
                    if (breakdown.IsBrokenDown)
                        _fakeCoolingLiquidTemperature = 0f;
                    if (!breakdown.IsBrokenDown)
                        _fakeCoolingLiquidTemperature = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
                }

                if (breakdown.Id is VehicleDynamics.Breakdown.Id.LowMotorOilPreassure)
                {
                    if (breakdown.IsBrokenDown)
                        _fakeOilPressure = 0f;
                    if (!breakdown.IsBrokenDown)
                        _fakeOilPressure = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
                }

                if (breakdown.Id is VehicleDynamics.Breakdown.Id.HighMotorOilTemperature)
                {
                    if (breakdown.IsBrokenDown)
                        _fakeOilTempereature = 1f;
                    if (!breakdown.IsBrokenDown)
                        _fakeOilTempereature = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
                }
            }
        }
    }
}
