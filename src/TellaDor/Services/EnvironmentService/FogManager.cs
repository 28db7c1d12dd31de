/*
 * Sets the active Enviro weather preset's fog density to the preset's own original density plus
 * adjustments. An event amount is added while the modifier is applied, and amounts are added or
 * removed according to which vehicle lights are on. Initialize registers network messages and
 * subscribes to light changes from the source that fits the mode (data bus, remote vehicle or
 * replay vehicle). It also hooks zone-weather changes. In simulation mode the result is sent to
 * the server for broadcast; in instructor mode the manager only writes received values. The
 * preset's original density is kept so it can be restored on preset change or Revert.
 */
using System.Collections.Generic;
using AwesomeTechnologies.VegetationStudio;
using Zenject;
using UnityEngine;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;
using VehicleDynamics;
using TellaDor.Services.Replay;

namespace TellaDor.Services.EnvironmentService
{
    public class FogManager : ModifiersManager
    {
        private FogSetting _fogSetting;
        private bool _isEventEnabled;
        private EnviroWeatherPreset _currentWeatherType;
        private float _currentDensityFog;

        private FogModifier _fogModifier;
        /// <summary>
        /// Current on/off state per fog light category; all start off. OnLights indexes this by the
        /// value found in _lightsCorrespondency, so both dictionaries must cover the same
        /// categories.
        /// </summary>
        private Dictionary<TDensityFog, bool> _lightsEnabled = new Dictionary<TDensityFog, bool> { { TDensityFog.ANTIFOG, false }, { TDensityFog.BEAM, false }, { TDensityFog.DIP, false } };
        /// <summary>
        /// OnLights looks up data.Id here, so a light event with any key not listed throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<DataBusKey, TDensityFog> _lightsCorrespondency = new Dictionary<DataBusKey, TDensityFog>{ { DataBusKey.FrontFogLights, TDensityFog.ANTIFOG }, { DataBusKey.FullBeamLights, TDensityFog.BEAM }, { DataBusKey.BeamLights, TDensityFog.DIP } };

        /// <summary>
        /// Last density received over the network; instructor mode writes it into the preset and it
        /// stays 0 until the first message arrives.
        /// </summary>
        private float _netFogDensity;
        /// <summary>
        /// Handle from the client registration, required by Dispose to unregister the fog-level
        /// handler in instructor mode.
        /// </summary>
        private NetworkMessageID _idNet;

        public FogManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.FOG;
        }
        public override void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            _environmentConfigurationOverride = environmentConfigurationOverride;

            InitializeNet();

            SubscribeToLights();

            EnviroSkyMgr.instance.OnZoneWeatherChanged += OnZoneWeatherChanged;
            // Runs the weather handler once for the currently active preset, so density is set
            // without waiting for the first change event.
            OnZoneWeatherChanged(EnviroSkyMgr.instance.Weather.currentActiveWeatherPreset, EnviroSkyMgr.instance.Weather.currentActiveZone);
        }

        public void OnDestroy()
        {
            UnsubscribeToLights();
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            // Uses a direct cast, so passing a modifier of another type throws
            // InvalidCastException instead of storing null.
            _fogSetting = (FogSetting)modifier;
        }

        /// <summary>
        /// Before switching presets, the previous preset's density is restored so the adjusted
        /// value does not remain on a preset that is no longer active.
        /// </summary>
        private void OnZoneWeatherChanged(EnviroWeatherPreset weatherType, EnviroZone zone)
        {
            // A Unity object converts to false when null or destroyed, so nothing is restored on
            // the first call.
            if (_currentWeatherType) { _currentWeatherType.fogDensity = _currentDensityFog; }

            if (ObjectUtil.IsNull(weatherType)) { return; }

            // Every later adjustment is added to _currentDensityFog, the new preset's untouched
            // density captured here.
            _currentWeatherType = weatherType;
            _currentDensityFog = _currentWeatherType.fogDensity;

            if (ObjectUtil.IsNotNull(_environmentConfigurationOverride))
                SetFogModifier(_environmentConfigurationOverride.CurrentWeather, _environmentConfigurationOverride.CurrentIntensity);

            // In instructor mode this writes _netFogDensity, which is still 0 or a value received
            // for the previous preset until a new message arrives.
            if (!_simulatorModes.IsInstructorMode())
                SetFogValue();
            else
                SetNetFogDensity();
        }

        /// <summary>
        /// Requires SetPresetDefault to have stored _fogSetting; a weather/intensity pair missing
        /// from Setting throws KeyNotFoundException.
        /// </summary>
        private void SetFogModifier(EnvironmentParams.TWeather currentWeather, EnvironmentParams.TIntensity currentIntensity)
        {
            var keyVal = new WeatherIntensityKey(currentWeather, currentIntensity);
            _fogModifier = _fogSetting.Setting[keyVal];
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            _environmentConfigurationOverride = environmentConfigurationOverride;

            // The override is stored before this check, so later weather changes can still use it
            // once a preset default exists.
            if (ObjectUtil.IsNull(_fogSetting)) { return; }

            // Turns on the event term (DensityGlobalList[1]) in SetFogValue.
            _isEventEnabled = true;
            SetFogModifier(environmentConfigurationOverride.CurrentWeather, environmentConfigurationOverride.CurrentIntensity);

            SetFogValue();
        }

        /// <summary>
        /// Restores the original density directly, so light-based adjustments are also dropped
        /// until SetFogValue runs again.
        /// </summary>
        public override void Revert()
        {
            _isEventEnabled = false;

            if (_currentWeatherType)
            {
                _currentWeatherType.fogDensity = _currentDensityFog;
                if (!_simulatorModes.IsInstructorMode()) SendFog();
            }
        }

        private void SubscribeToLights()
        {
            // Simulation mode reads lights from the data bus and waits for OnServiceReady if the
            // bus is not ready yet.
            if (_simulatorModes.IsSimulationMode())
            {
                if(!ObjectUtil.IsNotNull(_dataBusService)) return;
                if (_dataBusService.IsServiceReady)
                    OnServiceReady(null);
                else
                    _dataBusService.OnServiceReady += OnServiceReady;
            } 
            else if (_simulatorModes.IsInstructorMode())
            {
                if (ObjectUtil.IsNotNull(_vehicleService))
                {
                    // Expects a VehicleLightsSync component under the remote vehicle's graphic
                    // object; if none is found, GetComponentInChildren returns null and the next
                    // line throws.
                    VehicleLightsSync vehicleLightsSync = _vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentInChildren<VehicleLightsSync>();
                    vehicleLightsSync.OnDipLights += OnLights;
                    vehicleLightsSync.OnBeamLights += OnLights;
                    vehicleLightsSync.OnFrontFogLights += OnLights;
                }
            } 
            else if (_simulatorModes.IsReplayMode())
            {
                if (ObjectUtil.IsNotNull(_sceneReplayService))
                {
                    // Only the first replay graphic vehicle's lights affect the fog.
                    ReplayUserVehicleLightsPlayer replayVehicleLights = _sceneReplayService.GraphicVehicles[0].GetComponentInChildren<ReplayUserVehicleLightsPlayer>();
                    replayVehicleLights.OnDipLights += OnLights;
                    replayVehicleLights.OnBeamLights += OnLights;
                    replayVehicleLights.OnFrontFogLights += OnLights;
                }
            }
        }

        private void OnServiceReady(IService service)
        {
            _dataBusService.SubscribeOnChangeValue(DataBusKey.BeamLights, OnLights);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FrontFogLights, OnLights);
        }

        /// <summary>
        /// Also detaches the zone-weather handler added in Initialize; the EnviroSkyMgr instance is
        /// null-checked because it may be gone during teardown.
        /// </summary>
        private void UnsubscribeToLights()
        {
            if (ObjectUtil.IsNotNull(_dataBusService))
            {
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.BeamLights, OnLights);
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, OnLights);
            }

            if (ObjectUtil.IsNotNull(EnviroSkyMgr.instance))
                EnviroSkyMgr.instance.OnZoneWeatherChanged -= OnZoneWeatherChanged;
        }

        private void OnLights(DataBusObject data)
        {
            // data.Value must be a boxed bool, otherwise the unboxing cast throws.
            _lightsEnabled[_lightsCorrespondency[data.Id]] = (bool)data.Value;
            SetFogValue();
        }

        /// <summary>
        /// Example with event 0.02 ([1]), front fog 0.01 ([4]), beam 0.005 ([3]), original 0.01,
        /// MultiplierEvent 2, ValueToNotAffect 0.005, with the event and the ANTIFOG and BEAM
        /// lights on. Total 0.02; ANTIFOG: 0.03 ≥ 0.02 so ×2, giving 0.0. BEAM: 0.01 is neither ≥
        /// 0.02 nor &lt; 0.005, so ×1, giving 0.005. The preset gets 0.015. Because each multiplier
        /// uses the running total, the order ANTIFOG, BEAM, DIP changes the result.
        /// </summary>
        private void SetFogValue()
        {
            // Instructor mode never computes density, and nothing happens until SetFogModifier has
            // chosen a fog modifier.
            if (ObjectUtil.IsNull(_fogModifier) || _simulatorModes.IsInstructorMode()) return;

            var finalFogDensity = 0f;

            if (_isEventEnabled)
                finalFogDensity += _fogModifier.DensityGlobalList[1];

            if (_lightsEnabled[TDensityFog.ANTIFOG])
                finalFogDensity -= _fogModifier.DensityGlobalList[4] * FogMultiplier(finalFogDensity);

            if (_lightsEnabled[TDensityFog.BEAM])
                finalFogDensity += _fogModifier.DensityGlobalList[3] * FogMultiplier(finalFogDensity);

            if (_lightsEnabled[TDensityFog.DIP])
                finalFogDensity += _fogModifier.DensityGlobalList[2] * FogMultiplier(finalFogDensity);

            _currentWeatherType.fogDensity = finalFogDensity + _currentDensityFog;

            SendFog();
        }

        private float FogMultiplier(float fogValue)
        {
            // The running total plus the original density gives MultiplierEvent when it is at or
            // above the event amount, 0 when it is below ValueToNotAffect, and otherwise 1.
            return fogValue + _currentDensityFog >= _fogModifier.DensityGlobalList[1] ? _fogModifier.MultiplierEvent : fogValue + _currentDensityFog < _fogModifier.ValueToNotAffect ? 0f : 1f;
        }

        private void InitializeNet()
        {
            // The two checks are independent, so a mode that is neither simulation nor instructor
            // (such as replay) registers no network messages.
            if (_simulatorModes.IsSimulationMode())
                InitializeSimulator();

            if (_simulatorModes.IsInstructorMode())
                InitializeInstructor();
        }

        private void InitializeSimulator()
        {
            // The simulator relays fog levels to other clients and answers initial-fog requests,
            // so an instructor that joins late can receive the current value.
            _netMessage.RegisterServerBroadcastOthers<FloatNetMessage>(NetMessageType.ENVIRONMENT_FOG_LEVEL);
            _netMessage.RegisterServerMessageHandler(NetMessageType.ENVIRONMENT_INITIALFOG, SendInitialFog);
        }

        private void SendInitialFog(NetworkMessage message)
        {
           // The request's contents are ignored; it only triggers sending the current density.
           SendFog();
        }

        private void InitializeInstructor()
        {   
            // The fog-level handler is registered before the initial-fog request is sent, so the
            // reply is caught.
            _idNet = _netMessage.RegisterClientMessageHandler<FloatNetMessage>(NetMessageType.ENVIRONMENT_FOG_LEVEL, ReceiveFog);
            _netMessage.RegisterServerBroadcastOthers<EmptyNetMessage>(NetMessageType.ENVIRONMENT_INITIALFOG);
            _netMessage.ClientSendMessageToServer(NetMessageType.ENVIRONMENT_INITIALFOG, new EmptyNetMessage());
        }

        private void SendFog()
        {
            // Reads the density from _currentWeatherType, which must already have been set by a
            // weather change.
            _netMessage.ClientSendMessageToServer(NetMessageType.ENVIRONMENT_FOG_LEVEL, new FloatNetMessage(_currentWeatherType.fogDensity));
        }

        private void ReceiveFog(BaseNetMessage netMessage)
        {
            // The `as` cast yields null for any other message type, which makes this line throw
            // NullReferenceException.
            _netFogDensity = (netMessage as FloatNetMessage).value;
            SetNetFogDensity();
        }

        private void SetNetFogDensity()
        {
            _currentWeatherType.fogDensity = _netFogDensity;
        }

        public override void Dispose()
        {
            // The initial-fog server handler is unregistered in every mode; the fog-level
            // registration is then removed as a client handle in instructor mode or as a server
            // handler otherwise.
            _netMessage.UnRegisterServerMessageHandler(NetMessageType.ENVIRONMENT_INITIALFOG);
            
            if (_simulatorModes.IsInstructorMode()) { _netMessage.UnRegisterClientMessageHandler(_idNet); }
            else { _netMessage.UnRegisterServerMessageHandler(NetMessageType.ENVIRONMENT_FOG_LEVEL); }
        }
    }
}
