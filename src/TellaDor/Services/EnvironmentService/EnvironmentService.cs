/*
 * Keeps a scene's daytime, weather, precipitation intensity, wind and extra environment modifiers
 * in step across modifier managers, bridge managers, listeners and the network. Every change is
 * first written into _environmentConfigurationOverride. It is then checked and applied through
 * SetEnvironment and pushed to the bridge managers. Finally one of the Send* helpers copies it
 * into _currentEnvironmentConfig and raises the matching event. Start-up runs in order:
 * InitializeInScene, then WaitForBridges, which polls every frame until all bridges report ready,
 * then FinishInitialization, which applies the initial setup and only then hooks up networking.
 * Configurations received from the network go through the same public setters, with
 * _applyingReceived keeping them from being sent back.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Assertions;
using Assert = UnityEngine.Assertions.Assert;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Service that manage everything related with environment
    /// </summary>
    public class EnvironmentService : MonoService, IEnvironmentService
    {
        [Inject] private IContextService _contextService;
        [Inject] private Configuration.IConfiguration _configuration;
        /// <summary>
        /// GetModifierManager indexes this list by the integer value of TModifiers, so its order
        /// must match that enum.
        /// </summary>
        [Inject] private List<IModifiersManager> _modifiersManagers;
        [Inject] private IEnvironmentComponents _environmentComponents;
        /// <summary>
        /// Each of these is initialized with the override parameters and must report IsBridgeReady
        /// before the service can finish initializing.
        /// </summary>
        [Inject] private List<IEnvironmentBridgeManager> _environmentBridgeManager;

        /// <summary>
        /// Read from the injected configuration during InitializeInScene; it supplies the default
        /// preset for each modifier type and the modifier looked up by SetEnvironment.
        /// </summary>
        private EnvironmentSetting _envSetting;
        /// <summary>
        /// Last published state. Guards such as "already this daytime" compare against it. It
        /// changes only when a Send* helper calls ApplyOverrideConfiguration.
        /// </summary>
        private EnvironmentConfiguration _currentEnvironmentConfig;
        /// <summary>
        /// Validates and steps the precipitation intensity for a given weather in SetIntensity,
        /// UpIntensity and DownIntensity.
        /// </summary>
        private EnvironmentIntensity _envIntensity;

        public IEnvironmentConfiguration EnvironmentConfig => _currentEnvironmentConfig;
        public EnvironmentConditionsBridge ConditionsBridge { get; private set; }
        public EnvironmentConditions Conditions { get; private set; }

        /// <summary>
        /// Working copy of the requested state. Setters write it first and modifier managers apply
        /// from it; it is copied into _currentEnvironmentConfig only when an event is sent.
        /// </summary>
        protected EnvironmentConfigurationParams _environmentConfigurationOverride;

        [Inject] private INetworkMessageService _netService;
        [Inject] private TellaDor.SimulatorModes.ISimulatorModes _simMode;
        private NetworkMessageID _networkMessageId;
        /// <summary>
        /// True only while NetEnvironmentConfiguration applies a received configuration, so
        /// OnConfigChanged does not send that configuration back to the server.
        /// </summary>
        private bool _applyingReceived;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        [System.Obsolete("Use OnEnvConfiguration instead")]
        public event ModifierChange OnModifierEnabled;
        [System.Obsolete("Use OnEnvConfiguration instead")]
        public event ModifierChange OnModifierDisabled;
        public event ModifierValidate OnValidateFail;
        public event EnvironmentConfig OnEnvConfiguration;
        public event Daytime OnDaytime;
        public event Weather OnWeather;
        public event EnvModifier OnEnvModifier;
        public event Intensity OnIntensity;
        public event WindConfig OnWindConfiguration;

        /// <summary>
        /// Public entry point. It reports failure code 1 if CheckInstance reports an existing
        /// instance and code 2 if the exercise configuration is null, and stops in both cases. The
        /// exercise configuration is only checked for null and is not passed on.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceFailed.ServiceAlreadyInitialized, 1,
                    $"Service {ServiceName} has been instanced twice");
                return;
            }

            if (ObjectUtil.IsNull(exerciseConfiguration))
            {
                OnServiceFailed?.Invoke(this, ServiceFailed.ExerciseConfigurationNull, 2,
                    "ExerciseConfiguration is null");
                Debug.LogError($"{ServiceName}ExerciseConfiguration is null");
                return;
            }

            InitializeInScene();
        }

        /// <summary>
        /// Builds the fresh state objects and initializes the bridges. It returns before the
        /// service is ready: readiness is signalled later by FinishInitialization, once the
        /// coroutine sees every bridge ready.
        /// </summary>
        internal void InitializeInScene()
        {
            const string ENVIRONMENT_NAME = "Environment";

            Assert.IsNotNull(_environmentComponents, "Injected a IEnvironmentComponent that is not a Environment Component");

            TransformUtils.AddTransformTo(transform, ENVIRONMENT_NAME);
            _environmentComponents.Initialize(transform);

            _currentEnvironmentConfig = new EnvironmentConfiguration();
            _environmentConfigurationOverride = new EnvironmentConfigurationParams();
            ConditionsBridge = new EnvironmentConditionsBridge();
            Conditions = new EnvironmentConditions();
            _envIntensity = new EnvironmentIntensity();
            _envSetting = _configuration.GetSetting<EnvironmentSetting>();
            // Conditions must exist before this call, because the bridge initializes it with the
            // loaded setting; the later allow-lists and validations read Conditions.
            ConditionsBridge.Initialize(_envSetting, Conditions);

            _environmentBridgeManager.ForEach(environmentBridgeManager =>
                environmentBridgeManager.Initialize(_environmentConfigurationOverride, transform));

            // Exercise parameters override the defaults before anything is applied, so the first
            // SetEnvironment pass in FinishInitialization uses them.
            SetContextVariables();

            StartCoroutine(WaitForBridges());
        }

        /// <summary>
        /// Yields one frame before the first check, so initialization always finishes at least one
        /// frame later. With an empty bridge list it finishes after exactly that one frame;
        /// otherwise it keeps waiting while any bridge reports not ready.
        /// </summary>
        private IEnumerator WaitForBridges()
        {
            var hasToWait = false;
            do
            {
                yield return null;
                hasToWait = false;
                foreach (var manager in _environmentBridgeManager)
                {
                    if (!manager.IsBridgeReady)
                    {
                        hasToWait = true;
                        break;
                    }
                }
            } while (hasToWait);

            FinishInitialization();
        }

        /// <summary>
        /// The order matters. Modifier managers get their presets and are reverted before the
        /// initial environment is applied, and InitNet subscribes OnConfigChanged only afterwards.
        /// As a result, the events raised while applying the initial setup are not sent to the
        /// server.
        /// </summary>
        private void FinishInitialization()
        {
            InitializeEnvironmentManager();
            SetEnvironment();
            InitNet();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Reverts and then disposes every modifier manager, disposes every bridge and removes the
        /// network handlers. IsServiceReady is cleared first.
        /// </summary>
        public void FinalizeInScene()
        {
            IsServiceReady = false;

            foreach (var modifierManager in _modifiersManagers)
            {
                modifierManager.Revert();
                modifierManager.Dispose();
            }

            _environmentBridgeManager.ForEach(environmentBridgeManager => environmentBridgeManager.Dispose());

            NetDispose();
        }

        /// <summary>
        /// Only marks the service ready again; no environment state is touched.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = true;
        }

        /// <summary>
        /// Only removes the network registrations and event subscriptions; managers and bridges are
        /// not disposed here.
        /// </summary>
        public void Dispose()
        {
            NetDispose();
        }

        /// <summary>
        /// Each key is optional and leaves the default in place when absent. A present value must
        /// match an enum member name exactly, otherwise System.Enum.Parse throws. For example, a
        /// DAYTIME value that is not a TDaytime member name aborts initialization at this point.
        /// </summary>
        protected virtual void SetContextVariables()
        {
            if (_contextService.OriginalExerciseParameteres.TryGetValue("DAYTIME", out var daytime))
            {
                _environmentConfigurationOverride.CurrentDaytime =
                    (EnvironmentParams.TDaytime) System.Enum.Parse(typeof(EnvironmentParams.TDaytime), daytime);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("WEATHER_TYPE", out var environmentWeather))
            {
                _environmentConfigurationOverride.CurrentWeather =
                    (EnvironmentParams.TWeather) System.Enum.Parse(typeof(EnvironmentParams.TWeather),
                        environmentWeather);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("WEATHER_INTENSITY", out var environmentIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensity =
                    (EnvironmentParams.TIntensity) System.Enum.Parse(typeof(EnvironmentParams.TIntensity),
                        environmentIntensity);
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("WIND_INTENSITY", out var windIntensity))
            {
                _environmentConfigurationOverride.CurrentIntensityWind =
                    (EnvironmentParams.TIntensity) System.Enum.Parse(typeof(EnvironmentParams.TIntensity),
                        windIntensity);
            }
            
            if (_contextService.OriginalExerciseParameteres.TryGetValue("WIND_DIRECTION", out var windDirection))
            {
                _environmentConfigurationOverride.CurrentDirectionWind =
                    (EnvironmentParams.TDirection) System.Enum.Parse(typeof(EnvironmentParams.TDirection),
                        windDirection);
            }
        }

        /// <summary>
        /// Applies the initial daytime, then weather, then wind. Because IsServiceReady is still
        /// false here, ApplyDaytime and ApplyWeather do not skip values that equal the current
        /// ones.
        /// </summary>
        private void SetEnvironment()
        {
            SetModifier(_environmentConfigurationOverride.CurrentDaytime);
            SetModifier(_environmentConfigurationOverride.CurrentWeather);
            SetWind();
        }

        /// <summary>
        /// Applies the wind modifier with whatever wind intensity and direction the override
        /// already holds.
        /// </summary>
        private void SetWind()
        {
            var modifierType = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());
            SetEnvironment(modifierType);
        }

        /// <summary>
        /// Daytimes not in Conditions.DaytimeAllowed only raise OnValidateFail; nothing is changed.
        /// </summary>
        public void SetModifier(EnvironmentParams.TDaytime daytime)
        {
            if (Conditions.DaytimeAllowed.Contains(daytime))
            {
                var modifiersType = Conditions.GetModifiersEnvironmentType(daytime.ToString());
                ApplyDaytime(daytime, modifiersType);
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        /// <summary>
        /// Keeps the current precipitation intensity when changing weather. NextWeather, by
        /// contrast, resets it to NONE.
        /// </summary>
        public void SetModifier(EnvironmentParams.TWeather weather)
        {
            if (Conditions.WeatherAllowed.Contains(weather))
            {
                var modifierType = Conditions.GetModifiersEnvironmentType(weather.ToString());
                ApplyWeather(weather, modifierType, _currentEnvironmentConfig.CurrentIntensity);
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        /// <summary>
        /// Toggles the modifier: it is disabled if it is already among the current modifier events
        /// and enabled otherwise.
        /// </summary>
        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment)
        {
            SetModifier(modifierEnvironment, !_currentEnvironmentConfig.CurrentModifierEvents.Contains(modifierEnvironment));
        }

        /// <summary>
        /// If a recorded state already equals toBeEnabled, the call does nothing, not even a
        /// validation failure. Disabling reverts the mapped manager. Enabling raises OnEnvModifier
        /// and OnEnvConfiguration only when SetEnvironment succeeds.
        /// </summary>
        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment, bool toBeEnabled)
        {
            if (_currentEnvironmentConfig.CurrentModifierEventsState.TryGetValue(modifierEnvironment, out bool currentState))
            {
                if(currentState == toBeEnabled) return; // if state is no change, igonre
            }
            
            if (!Conditions.ModifierAllowed.Contains(modifierEnvironment))
            {
                SendValidateFailEvent();
                return;
            }

            var modifierType = Conditions.GetModifiersEnvironmentType(modifierEnvironment.ToString());

            if (!toBeEnabled)
            {
                RevertModifierEnvironment(modifierType);
            }
            else
            {
                if(SetEnvironment(modifierType))
                {
                    SendEnvModifierEvent(modifierEnvironment, true);
                    SendOnEnvConfiguration();
                }
            }
        }

        /// <summary>
        /// Steps to the next allowed daytime, wrapping past the last enum value. Example with 4
        /// values and current 2: it tries 3, then 4%4=0. It stops after trying the
        /// value before the current one, so at most one full lap is tried, and nothing changes if no other value is
        /// allowed. This assumes the enum values are 0..n-1.
        /// </summary>
        public void NextDaytime()
        {
            var lenghtEnum = System.Enum.GetValues(typeof(EnvironmentParams.TDaytime)).Length;
            var searchIndex = (int) this.EnvironmentConfig.CurrentDaytime;
            do
            {
                searchIndex++;
                var nextDaytime = (EnvironmentParams.TDaytime) (searchIndex % lenghtEnum);
                if (Conditions.DaytimeAllowed.Contains(nextDaytime))
                {
                    var modifierType = Conditions.GetModifiersEnvironmentType(nextDaytime.ToString());
                    ApplyDaytime(nextDaytime, modifierType);
                    break;
                }
            } while ((searchIndex + 1) % lenghtEnum != (int) this.EnvironmentConfig.CurrentDaytime);
        }

        /// <summary>
        /// Same wrap-around search as NextDaytime, over TWeather. The chosen weather is applied
        /// with intensity NONE, so a stepped weather always starts without intensity.
        /// </summary>
        public void NextWeather()
        {
            var lenghtEnum = System.Enum.GetValues(typeof(EnvironmentParams.TWeather)).Length;
            var searchIndex = (int) this.EnvironmentConfig.CurrentWeather;
            do
            {
                searchIndex++;
                var nextWeather = (EnvironmentParams.TWeather) (searchIndex % lenghtEnum);
                if (Conditions.WeatherAllowed.Contains(nextWeather))
                {
                    var modifierType = Conditions.GetModifiersEnvironmentType(nextWeather.ToString());
                    ApplyWeather(nextWeather, modifierType, EnvironmentParams.TIntensity.NONE);
                    break;
                }
            } while ((searchIndex + 1) % lenghtEnum != (int) this.EnvironmentConfig.CurrentWeather);
        }

        /// <summary>
        /// Skips only when the service is ready and the daytime is unchanged. The modifier is
        /// applied first, then the bridges, then OnEnvConfiguration and OnDaytime are raised, in
        /// that order.
        /// </summary>
        private void ApplyDaytime(EnvironmentParams.TDaytime daytime, EnvironmentParams.TModifiers modifiersType)
        {
            if (IsServiceReady && _currentEnvironmentConfig.CurrentDaytime == daytime)
                return;

            _environmentConfigurationOverride.CurrentDaytime = daytime;

            SetEnvironment(modifiersType);
            _environmentBridgeManager.ForEach(environmentBridgeManager =>
                environmentBridgeManager.Apply(daytime));

            SendOnEnvConfiguration();
            SendDaytimeEvent();
        }

        /// <summary>
        /// Treats the change as a no-op only when both weather and intensity equal the published
        /// ones. The bridges receive the values from the override, so they see the new intensity
        /// even before it is published.
        /// </summary>
        private void ApplyWeather(EnvironmentParams.TWeather weather, EnvironmentParams.TModifiers modifiersType,
            EnvironmentParams.TIntensity intensity = EnvironmentParams.TIntensity.NONE)
        {
            if (IsServiceReady && _currentEnvironmentConfig.CurrentWeather == weather &&
                _currentEnvironmentConfig.CurrentIntensity == intensity)
                return;

            _environmentConfigurationOverride.CurrentWeather = weather;
            _environmentConfigurationOverride.CurrentIntensity = intensity;

            SetEnvironment(modifiersType);
            
            _environmentBridgeManager.ForEach(man =>
                man.Apply(_environmentConfigurationOverride.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity));

            SendOnEnvConfiguration();
            SendWeatherEvent();
        }

        /// <summary>
        /// A missing preset for a manager's type is logged and that manager is still initialized
        /// and reverted, just without a default preset.
        /// </summary>
        private void InitializeEnvironmentManager()
        {
            foreach (var modifierManager in _modifiersManagers)
            {
                if (!_envSetting.GetModifier(modifierManager.ModifiersType, out var modifier))
                    Debug.LogError($"El modificador para el tipo {modifierManager.ModifiersType} no está definido");
                else
                    modifierManager.SetPresetDefault(modifier);

                modifierManager.Initialize(_environmentConfigurationOverride);
                modifierManager.Revert();
            }
        }

        /// <summary>
        /// Returns false on the first failing step: validation against the currently enabled
        /// modifiers, a missing manager, or a missing modifier in the setting. Only the validation
        /// failure raises OnValidateFail. Incompatible modifiers are reverted before this one is
        /// applied, and success records it as enabled.
        /// </summary>
        private bool SetEnvironment(EnvironmentParams.TModifiers modifierType)
        {
            if (!Conditions.Validate(modifierType, _currentEnvironmentConfig.ModifiersEnabledDictionary))
            {
                Debug.LogWarning($"{ServiceName} {modifierType} no es válido con esta configuracion");
                SendValidateFailEvent();
                return false;
            }

            if (!GetModifierManager(modifierType, out var modifierManager))
                return false;

            if (!_envSetting.GetModifier(modifierType, out var modifierEnvironment))
                return false;

            // This must run before Apply, so a modifier that cannot coexist with the new one is
            // reverted and removed from the enabled dictionary first.
            RevertModifiersIncompatibles(modifierType);

            modifierManager.Apply(_environmentConfigurationOverride);

            SendEnabledEvent(modifierEnvironment, modifierType);

            return true;
        }

        /// <summary>
        /// Uses the enum value as a list index. An index past the end of the list throws, and a
        /// null entry is logged and reported as false.
        /// </summary>
        private bool GetModifierManager(EnvironmentParams.TModifiers modifierType, out IModifiersManager modifierManager)
        {
            modifierManager = _modifiersManagers[(int) modifierType];

            if (ObjectUtil.IsNull(modifierManager))
            {
                Debug.LogError($"{ServiceName} El manager {modifierType} no se encuentra referenciado");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only modifiers present in the enabled dictionary are reverted. The loop iterates the
        /// incompatibility list, so removing entries from the dictionary inside
        /// RevertModifierEnvironment does not disturb it.
        /// </summary>
        private void RevertModifiersIncompatibles(EnvironmentParams.TModifiers modifierType)
        {
            var incompatibleModifiers = Conditions.GetIncompatibleModifiersType(modifierType);

            if (ObjectUtil.IsNull(incompatibleModifiers))
            {
                Debug.LogWarning(ServiceName + "La lista de modificadores incompatibles esta vacia en " + this);
                return;
            }

            // With nothing enabled there is nothing to revert.
            if (ObjectUtil.IsNull(_currentEnvironmentConfig.ModifiersEnabledDictionary) || _currentEnvironmentConfig.ModifiersEnabledDictionary.Count == 0)
                return;

            foreach (var incompatibleModifier in incompatibleModifiers)
            {
                if (_currentEnvironmentConfig.ModifiersEnabledDictionary
                    .ContainsKey(incompatibleModifier)) // revert incompatibles modifiers
                {
                    RevertModifierEnvironment(incompatibleModifier);
                }
            }
        }

        /// <summary>
        /// After the manager reverts, the modifier is removed from the enabled dictionary.
        /// OnEnvModifier and OnEnvConfiguration are raised only for types that map to a TModifier;
        /// other types are reverted silently apart from the obsolete disabled event.
        /// </summary>
        private void RevertModifierEnvironment(EnvironmentParams.TModifiers modifierType)
        {
            if (!GetModifierManager(modifierType, out var modifierManager))
                return;

            modifierManager.Revert();

            SendDisabledEvent(modifierType);
            
            if (!Conditions.TModifiersToTModifer.ContainsKey(modifierType)) return;
            SendEnvModifierEvent(Conditions.TModifiersToTModifer[modifierType], false);
            SendOnEnvConfiguration();
        }

        /// <summary>
        /// Skips only when ready and unchanged. _envIntensity may return an adjusted value in
        /// fixedIntensity, and that adjusted value is what gets applied and published. The bridges
        /// receive the published weather together with the new intensity.
        /// </summary>
        public void SetIntensity(EnvironmentParams.TIntensity intensity)
        {
            if (IsServiceReady && _currentEnvironmentConfig.CurrentIntensity == intensity) return;
                        
            var modifierType = Conditions.GetModifiersEnvironmentType(this.EnvironmentConfig.CurrentWeather.ToString());
            
            if (ObjectUtil.IsNull(modifierType))
            {
                SendValidateFailEvent();
                return;
            }

            if (!_envIntensity.SetIntensity(_currentEnvironmentConfig.CurrentWeather, intensity, out var fixedIntensity))
            {
                SendValidateFailEvent();
                return;
            }

            _environmentConfigurationOverride.CurrentIntensity = fixedIntensity;

            SetEnvironment(modifierType);
            _environmentBridgeManager.ForEach(man =>
                man.Apply(_currentEnvironmentConfig.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity));
            SendOnEnvConfiguration();

            SendIntensityEvent();
        }

        /// <summary>
        /// Steps the intensity up from the published one for the published weather. When no higher
        /// step is allowed, only OnValidateFail is raised. Unlike SetIntensity, there is no
        /// IsServiceReady guard here.
        /// </summary>
        public void UpIntensity()
        {
            if (_envIntensity.UpIntensity(_currentEnvironmentConfig.CurrentWeather,
                _currentEnvironmentConfig.CurrentIntensity, out var intensity))
            {
                _environmentConfigurationOverride.CurrentIntensity = intensity;

                var modifierType = Conditions.GetModifiersEnvironmentType(this.EnvironmentConfig.CurrentWeather.ToString());
                SetEnvironment(modifierType);
                _environmentBridgeManager.ForEach(man =>
                    man.Apply(_currentEnvironmentConfig.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity));
                SendOnEnvConfiguration();

                SendIntensityEvent();
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        /// <summary>
        /// Mirror of UpIntensity, stepping the intensity down instead.
        /// </summary>
        public void DownIntensity()
        {
            if (_envIntensity.DownIntensity(_currentEnvironmentConfig.CurrentWeather,
                _currentEnvironmentConfig.CurrentIntensity, out var intensity))
            {
                _environmentConfigurationOverride.CurrentIntensity = intensity;

                var modifierType = Conditions.GetModifiersEnvironmentType(this.EnvironmentConfig.CurrentWeather.ToString());
                SetEnvironment(modifierType);
                _environmentBridgeManager.ForEach(man =>
                    man.Apply(_currentEnvironmentConfig.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity));

                SendOnEnvConfiguration();

                SendIntensityEvent();
            }
            else
            {
                SendValidateFailEvent();
            }
        }

        /// <summary>
        /// Unlike the precipitation setters, the wind setters do not notify the bridges; they only
        /// re-apply the wind modifier and publish the result. The unchanged check here does not
        /// depend on IsServiceReady.
        /// </summary>
        public void SetWindIntensity(EnvironmentParams.TIntensity intensity)
        {
            if (_currentEnvironmentConfig.CurrentIntensityWind == intensity) return;
            var modifierType = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());

            if (ObjectUtil.IsNull(modifierType))
            {
                SendValidateFailEvent();
                return;
            }

            _environmentConfigurationOverride.CurrentIntensityWind = intensity;

            SetEnvironment(modifierType);
            SendOnEnvConfiguration();

            SendWindEvent();
        }

        /// <summary>
        /// Same flow as SetWindIntensity, but for the wind direction.
        /// </summary>
        public void SetWindDirection(EnvironmentParams.TDirection direction)
        {
            if (_currentEnvironmentConfig.CurrentDirectionWind == direction) return;
            var modifierType = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());

            if (ObjectUtil.IsNull(modifierType))
            {
                SendValidateFailEvent();
                return;
            }

            _environmentConfigurationOverride.CurrentDirectionWind = direction;

            SetEnvironment(modifierType);
            SendOnEnvConfiguration();

            SendWindEvent();
        }

        /// <summary>
        /// The wind manager itself computes the next intensity from the override. Configuration and
        /// wind events are raised only if re-applying the wind modifier succeeds.
        /// </summary>
        public void UpWindIntensity()
        {
            if (!GetModifierManager(EnvironmentParams.TModifiers.WIND, out var modifierManager))
                return;

            if (modifierManager.UpIntensity(_environmentConfigurationOverride, out var intensityWind))
            {
                _environmentConfigurationOverride.CurrentIntensityWind = intensityWind;

                var modifierType = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());

                if (SetEnvironment(modifierType))
                {
                    SendOnEnvConfiguration();

                    SendWindEvent();
                }
            }
        }

        public void DownWindIntensity()
        {
            if (!GetModifierManager(EnvironmentParams.TModifiers.WIND, out var modifierManager))
                return;

            if (modifierManager.DownIntensity(_environmentConfigurationOverride, out var intensityWind))
            {
                _environmentConfigurationOverride.CurrentIntensityWind = intensityWind;

                var modifierType = Conditions.GetModifiersEnvironmentType(EnvironmentParams.TModifiers.WIND.ToString());

                if (SetEnvironment(modifierType))
                {
                    SendOnEnvConfiguration();

                    SendWindEvent();
                }
            }
        }

        /// <summary>
        /// Public, so callers outside the service can raise the same failure. Once InitNet has run,
        /// each failure is also reported to the server as an environment error.
        /// </summary>
        public void SendValidateFailEvent()
        {
            Debug.LogWarning(ServiceName + " Validate fail");
            OnValidateFail?.Invoke();
        }

        /// <summary>
        /// Publishes the override as the current configuration before notifying listeners.
        /// OnConfigChanged is one of those listeners, so this is also the point where local changes
        /// reach the network.
        /// </summary>
        private void SendOnEnvConfiguration()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);

            OnEnvConfiguration?.Invoke(_currentEnvironmentConfig);

            Debug.Log(
                $"{ServiceName} EVENT Configuration --> {_currentEnvironmentConfig.CurrentDaytime} {_currentEnvironmentConfig.CurrentWeather} {_currentEnvironmentConfig.CurrentIntensity} {_currentEnvironmentConfig.CurrentIntensityWind} {_currentEnvironmentConfig.CurrentDirectionWind}");
        }

        private void SendDaytimeEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);

            Debug.Log(ServiceName + " EVENT Daytime --> " + _currentEnvironmentConfig.CurrentDaytime);
            OnDaytime?.Invoke(_currentEnvironmentConfig.CurrentDaytime);
        }

        /// <summary>
        /// Also raises OnIntensity when the published intensity is not NONE. A single weather
        /// change can therefore produce both events.
        /// </summary>
        private void SendWeatherEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);

            Debug.Log(ServiceName + " EVENT Weather --> " + _currentEnvironmentConfig.CurrentWeather);
            OnWeather?.Invoke(_currentEnvironmentConfig.CurrentWeather);

            if (!_currentEnvironmentConfig.CurrentIntensity.Equals(EnvironmentParams.TIntensity.NONE))
                SendIntensityEvent();
        }

        private void SendIntensityEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);

            Debug.Log(ServiceName + " EVENT Intensity --> " + _currentEnvironmentConfig.CurrentIntensity);
            OnIntensity?.Invoke(_currentEnvironmentConfig.CurrentIntensity);
        }

        /// <summary>
        /// Records the modifier's state in the override, updating an existing entry or adding a new
        /// one, and publishes it. SetModifier's "no change" check reads this published state on the
        /// next call.
        /// </summary>
        private void SendEnvModifierEvent(EnvironmentParams.TModifier modifier, bool isEnabled)
        {
            if (_environmentConfigurationOverride.CurrentModifierEventsState.ContainsKey(modifier))
                _environmentConfigurationOverride.CurrentModifierEventsState[modifier] = isEnabled;
            else _environmentConfigurationOverride.CurrentModifierEventsState.Add(modifier,isEnabled);
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);
                
            Debug.Log(ServiceName + " EVENT Modifier --> " + modifier + " " + isEnabled);
            foreach (var mod in _currentEnvironmentConfig.CurrentModifierEvents)
            {
                Debug.Log(ServiceName + " EVENT Modifier List --> " + mod);
            }
            OnEnvModifier?.Invoke(modifier,isEnabled);
        }

        private void SendWindEvent()
        {
            _currentEnvironmentConfig.ApplyOverrideConfiguration(_environmentConfigurationOverride);

            Debug.Log(
                $"{ServiceName} EVENT Wind --> {_currentEnvironmentConfig.CurrentIntensityWind} {_currentEnvironmentConfig.CurrentDirectionWind}");
            OnWindConfiguration?.Invoke(_currentEnvironmentConfig.CurrentIntensityWind,
                _currentEnvironmentConfig.CurrentDirectionWind);
        }

        /// <summary>
        /// True at night, or when the weather is rainy, snow, hail or icy; otherwise false. For
        /// example, a rainy day or a clear night gives true, and a clear day gives false.
        /// </summary>
        public bool IsLowVisibility()
        {
            if (ObjectUtil.IsNull(this.EnvironmentConfig))
            {
                return false;
            }

            return !(this.EnvironmentConfig.CurrentDaytime != EnvironmentParams.TDaytime.NIGHT &&
                      this.EnvironmentConfig.CurrentWeather != EnvironmentParams.TWeather.RAINY &&
                      this.EnvironmentConfig.CurrentWeather != EnvironmentParams.TWeather.SNOW &&
                      this.EnvironmentConfig.CurrentWeather != EnvironmentParams.TWeather.HAIL) ||
                    this.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.ICY;
        }

        /// <summary>
        /// Passes the flag to every bridge manager without changing any environment state.
        /// </summary>
        public void SetActiveBridgeManager(bool isOn)
        {
            _environmentBridgeManager.ForEach(man => man.SetActive(isOn));
        }

        /// <summary>
        /// Adding an already enabled type only logs a warning, and OnModifierEnabled is still
        /// raised.
        /// </summary>
        [System.Obsolete]
        private void SendEnabledEvent(IModifierEnvironment modifierEnvironment, EnvironmentParams.TModifiers tModifier)
        {
            if (!_currentEnvironmentConfig.ModifiersEnabledDictionary.ContainsKey(tModifier))
                _currentEnvironmentConfig.ModifiersEnabledDictionary.Add(tModifier, modifierEnvironment);
            else
                Debug.LogWarning(ServiceName + "Se ha intentado añadir el " + modifierEnvironment.ConfigurationId +
                                 " de nuevo a la lista de modificadores aplicados");
            OnModifierEnabled?.Invoke(modifierEnvironment);
        }

        [System.Obsolete]
        private void SendDisabledEvent(EnvironmentParams.TModifiers tModifier)
        {
            if (_currentEnvironmentConfig.ModifiersEnabledDictionary.TryGetValue(tModifier, out var modifierEnvironment))
                _currentEnvironmentConfig.ModifiersEnabledDictionary.Remove(tModifier);
            // When the type was not enabled, the lookup leaves modifierEnvironment null, so no
            // disabled event is raised.
            if (modifierEnvironment == null) return;
            OnModifierDisabled?.Invoke(modifierEnvironment);
        }

        private void InitNet()
        {
            // The server answers initial-preset requests with its current configuration. Every
            // station applies the configurations it receives; only the instructor asks for the
            // initial one.
            _netService.RegisterServerMessageHandler(NetMessageType.ENVIRONMENT_INITIALPRESET, SetInitialEnvironment);
            _netService.RegisterServerBroadcastOthers<EnvironmentConfigurationNetMessage>(NetMessageType.ENVIRONMENT_CONFIGURATION);
            // The returned id is kept so that NetDispose can unregister this handler.
            _networkMessageId =
                _netService.RegisterClientMessageHandler<EnvironmentConfigurationNetMessage>(NetMessageType.ENVIRONMENT_CONFIGURATION, NetEnvironmentConfiguration);
            if (_simMode.IsInstructorMode())
            {
                _netService.ClientSendMessageToServer(NetMessageType.CLIENT_SEND_INITIALCONFIGURATION, new EnvironmentConfigurationNetMessage());
            }
            // Every validation failure and every configuration change of this station is sent to
            // the server; a configuration that arrives from the network is applied, not sent back.
            this.OnValidateFail += NetModifierNotAvailable;
            this.OnEnvConfiguration += OnConfigChanged;
        }

        private void NetDispose()
        {
            // _networkMessageId is only set after InitNet has run.
            _netService.UnRegisterClientMessageHandler(_networkMessageId);
            this.OnValidateFail -= NetModifierNotAvailable;
            this.OnEnvConfiguration -= OnConfigChanged;
        }

        /// <summary>
        /// Sends the whole published configuration, not just the field that changed.
        /// </summary>
        private void OnConfigChanged(IEnvironmentConfiguration environmentConfiguration)
        {
            if (_applyingReceived) return;
            _netService.ClientSendMessageToServer(NetMessageType.CLIENT_SEND_ENVIRONMENT,
                new EnvironmentConfigurationNetMessage(environmentConfiguration));
        }

        /// <summary>
        /// Answers only the connection that asked, using the configuration as currently published.
        /// </summary>
        private void SetInitialEnvironment(NetworkMessage message)
        {
            _netService.ServerSendMessageToClient(message.conn, NetMessageType.ENVIRONMENT_CONFIGURATION,
                new EnvironmentConfigurationNetMessage(this.EnvironmentConfig));
        }

        /// <summary>
        /// Messages of any other type are ignored. Weather is applied with the current intensity
        /// first, and SetIntensity then applies the received one. Modifier states follow last, in
        /// the message's dictionary order; entries whose state already matches are skipped by
        /// SetModifier. The flag is cleared only after every step has run.
        /// </summary>
        private void NetEnvironmentConfiguration(MessageBase message)
        {
            if (!(message is EnvironmentConfigurationNetMessage msg)) return;
            _applyingReceived = true;
            SetModifier(msg.Daytime);
            SetModifier(msg.Weather);
            SetIntensity(msg.Intensity);
            SetWindIntensity(msg.IntensityWind);
            SetWindDirection(msg.DirectionWind);
            foreach (KeyValuePair <EnvironmentParams.TModifier, bool> item in msg.CurrentModifierEventsState)
            {
                SetModifier(item.Key,item.Value); 
            }
            _applyingReceived = false;
           
        }

        /// <summary>
        /// Subscribed to OnValidateFail in InitNet, so it runs for every validation failure raised
        /// while networking is active.
        /// </summary>
        private void NetModifierNotAvailable()
        {
            _netService.ClientSendErrorMessage(NetError.ENVIRONMENT);
        }
    }
}
