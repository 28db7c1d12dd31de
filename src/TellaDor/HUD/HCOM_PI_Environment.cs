/*
 * Mirrors the environment service's daytime, weather and precipitation intensity on instructor
 * panel controls. At initialization it reads the product's allowed weathers from configuration,
 * hides the buttons of weathers not listed and decides whether the intensity group applies, which
 * needs rain, snow or hail. It then applies the current configuration and subscribes to
 * configuration changes and network errors. An ENVIRONMENT network error re-applies the service's
 * current configuration to the controls. ShowComponent removes the intensity group when it does
 * not apply, and OnDisable drops both subscriptions.
 */
using System.Linq;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.HUD
{
    public class HCOM_PI_Environment : InstructorHComponent
    {
        private HDES_PI_Environment _environmentDescriptor;

        #region Services

        [Inject] 
        private IEnvironmentService environmentService;
        [Inject] 
        private INetworkMessageService networkMessageService;
        [Inject]
        private Configuration.IConfiguration _configutation;

        #endregion
        
        /// <summary>
        /// Filled by CheckItemsAvailability; FilterItems and CheckIntensityCategoryAvailability
        /// read these, so that method must run first.
        /// </summary>
        private bool _containsRainy;
        private bool _containsCloudy;
        private bool _containsSunny;
        private bool _containsIcy;
        private bool _containsHail;
        private bool _containsSnow;

        /// <summary>
        /// True when any of rainy, snow or hail is offered; a product listing only SUNNY and CLOUDY
        /// gets false and loses the intensity group.
        /// </summary>
        private bool _availableIntensityCategory;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // The null check stops a second removal: once destroyed, Unity's overloaded == reports
            // the button as null.
            if (!_availableIntensityCategory && _environmentDescriptor.LowIntensityButton != null)
            {
                RemoveIntensityCategory();
            }
        }

        private void RemoveIntensityCategory()
        {
            // Three levels up from the low-intensity button is taken as the whole intensity group,
            // so this depends on the prefab hierarchy. Destroy is deferred to the end of the
            // frame, which is why the object is also deactivated to hide it at once.
            _environmentDescriptor.LowIntensityButton.transform.parent.parent.parent.gameObject.SetActive(false);
            Destroy(_environmentDescriptor.LowIntensityButton.transform.parent.parent.parent.gameObject);
        }

        /// <summary>
        /// The availability checks run before FilterItems and the intensity check because both read
        /// the flags they set. The first intensity is applied unconditionally, while later changes
        /// apply it only when the category is available.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            _environmentDescriptor = (HDES_PI_Environment) descriptor;

            CheckItemsAvailability();
            CheckIntensityCategoryAvailability();
            FilterItems();

            SetDaytime(environmentService.EnvironmentConfig.CurrentDaytime);
            SetWeather(environmentService.EnvironmentConfig.CurrentWeather);
            SetIntensity(environmentService.EnvironmentConfig.CurrentIntensity);

            environmentService.OnEnvConfiguration += OnEnvironmentConfigurationChange;
            networkMessageService.onNetError += RestoreCurrentState;
        }

        /// <summary>
        /// Each weather button's parent object is shown or hidden by its availability flag.
        /// </summary>
        private void FilterItems()
        {
            _environmentDescriptor.SunnyButton.component.transform.parent.gameObject.SetActive(_containsSunny);
            _environmentDescriptor.CloudyButton.component.transform.parent.gameObject.SetActive(_containsCloudy); 
            _environmentDescriptor.RainyButton.component.transform.parent.gameObject.SetActive(_containsRainy);
            _environmentDescriptor.FrozenButton.component.transform.parent.gameObject.SetActive(_containsIcy);
            _environmentDescriptor.HailButton.component.transform.parent.gameObject.SetActive(_containsHail);
            _environmentDescriptor.SnowButton.component.transform.parent.gameObject.SetActive(_containsSnow);
        }

        /// <summary>
        /// Each check looks for the enum name string, e.g. TWeather.RAINY becomes "RAINY", so the
        /// configured weathers must use the enum names.
        /// </summary>
        private void CheckItemsAvailability()
        {
            _containsRainy =
                _configutation.ProductWeathers.Contains(EnvironmentParams.TWeather.RAINY.ToString());
            _containsCloudy =
                _configutation.ProductWeathers.Contains(EnvironmentParams.TWeather.CLOUDY.ToString());
            _containsSunny = 
                _configutation.ProductWeathers.Contains(EnvironmentParams.TWeather.SUNNY.ToString());
            _containsIcy = 
                _configutation.ProductWeathers.Contains(EnvironmentParams.TWeather.ICY.ToString());
            _containsHail =
                _configutation.ProductWeathers.Contains(EnvironmentParams.TWeather.HAIL.ToString());
            _containsSnow =
                _configutation.ProductWeathers.Contains(EnvironmentParams.TWeather.SNOW.ToString());
        }

        private void CheckIntensityCategoryAvailability()
        {
            _availableIntensityCategory = _containsRainy || _containsSnow || _containsHail;
        }

        /// <summary>
        /// Other error kinds are ignored; an ENVIRONMENT error puts the controls back to the
        /// service's current values.
        /// </summary>
        private void RestoreCurrentState(NetError error)
        {
            if (error.Equals(NetError.ENVIRONMENT))
                OnEnvironmentConfigurationChange(environmentService.EnvironmentConfig);
        }

        /// <summary>
        /// Intensity is skipped when the category is unavailable, since ShowComponent may already
        /// have destroyed its buttons.
        /// </summary>
        private void OnEnvironmentConfigurationChange(IEnvironmentConfiguration environmentConfiguration)
        {
            SetDaytime(environmentConfiguration.CurrentDaytime);
            SetWeather(environmentConfiguration.CurrentWeather);
            if(_availableIntensityCategory)
                SetIntensity(environmentConfiguration.CurrentIntensity);
        }

        /// <summary>
        /// Each daytime button is cast to Toggle and switched on; DUSK maps to the sunset button,
        /// and any value outside the four cases changes nothing.
        /// </summary>
        private void SetDaytime(EnvironmentParams.TDaytime daytime)
        {
            switch (daytime)
            {
                case EnvironmentParams.TDaytime.DAWN:
                    (_environmentDescriptor.DawnButton as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TDaytime.DAY:
                    (_environmentDescriptor.DayButton as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TDaytime.DUSK:
                    (_environmentDescriptor.SunsetButton as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TDaytime.NIGHT:
                    (_environmentDescriptor.NightButton as Toggle).isOn = true;
                    break;
            }
        }

        /// <summary>
        /// ICY maps to the frozen button. A reported weather is applied even if its button was
        /// hidden by FilterItems.
        /// </summary>
        private void SetWeather(EnvironmentParams.TWeather weather)
        {
            switch (weather)
            {
                case EnvironmentParams.TWeather.SUNNY:
                    (_environmentDescriptor.SunnyButton.component as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TWeather.CLOUDY:
                    (_environmentDescriptor.CloudyButton.component as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TWeather.RAINY:
                    (_environmentDescriptor.RainyButton.component as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TWeather.ICY:
                    (_environmentDescriptor.FrozenButton.component as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TWeather.HAIL:
                    (_environmentDescriptor.HailButton.component as Toggle).isOn = true;
                    break;
                case EnvironmentParams.TWeather.SNOW:
                    (_environmentDescriptor.SnowButton.component as Toggle).isOn = true;
                    break;
            }
        }

        /// <summary>
        /// NONE switches all three intensity buttons off; LOW, MODERATE and HIGH each light exactly
        /// one.
        /// </summary>
        private void SetIntensity(EnvironmentParams.TIntensity intensity)
        {
            switch (intensity)
            {
                case EnvironmentParams.TIntensity.NONE:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, false);
                    break;
                case EnvironmentParams.TIntensity.LOW:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, true);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, false);
                    break;
                case EnvironmentParams.TIntensity.MODERATE:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, true);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, false);
                    break;
                case EnvironmentParams.TIntensity.HIGH:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, true);
                    break;

            }
        }

        /// <summary>
        /// Removes both subscriptions added in InitializeComponent.
        /// </summary>
        private void OnDisable()
        {
            environmentService.OnEnvConfiguration -= OnEnvironmentConfigurationChange;
            networkMessageService.onNetError -= RestoreCurrentState;
        }
    }
}
