/*
 * Plays the weather ambience, an aquaplaning sound and a tunnel audio state around the main
 * vehicle, following the environment configuration and whether the camera is under a roof.
 * InitManager builds the modifier-to-switch table and connects the environment, camera-ceiling and
 * vehicle-spawn events. It also attaches this object to the vehicle model, reads the weather
 * volume, and runs FinishInitialization once the environment service is ready. OnEnvConfiguration
 * picks a weather switch through GetCurrentEnvironment and restarts the weather event. The tunnel
 * handlers set isInsideTunnel and the tunnel state. UpdateManager sends the vehicle speed to the
 * aquaplaning parameter.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using VehicleDynamics;
using Zenject;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Audio.Managers
{
    public class EnvironmentAudioManager : BaseAudioManager
    {
        [Inject]
        private IEnvironmentService environmentService;
        [Inject]
        private IVehicleService vehicleService;
        [Inject]
        private ICoroutineService coroutineService;
        [Inject]
        private IAWSCameraService cameraService;
        [Inject]
        private ISceneryService _sceneryService;
        [Inject]
        private IConfiguration _configuration;
        [Inject]
        private IContextService contextService;

        /// <summary>
        /// Maps each weather modifier to four switch ids, indexed by the integer value of the
        /// current intensity. Every modifier type that can appear in ModifiersApplied must be a key
        /// here, or the lookup throws KeyNotFoundException.
        /// </summary>
        private Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>> environmentSwitchs;
        private PlayingAudioId weatherAudio;
        private PlayingAudioId aquaplaning;
        private IVehicle vehicle;
        /// <summary>
        /// This flag is true while the camera is under a roof. OnEnvConfiguration then plays
        /// Weather_Off instead of restarting the weather, so a configuration change inside a tunnel
        /// stays silent.
        /// </summary>
        private bool isInsideTunnel = false;
        /// <summary>
        /// Starts at 0 and is read from configuration in InitManager. It is sent as the
        /// WeatherVolume parameter each time the weather starts.
        /// </summary>
        private float _weatherVolume = 0f;

        protected override void InitManager()
        {
            InitEnvironmentSwitchs();

            environmentService.OnEnvConfiguration += OnEnvConfiguration;
            cameraService.OnCeilingChanged += OnCeilingChanged;
            // Finishing a spawn counts as leaving any tunnel, so the flag and the tunnel state are
            // reset after each spawn.
            vehicleService.OnCompletedSpawn += OnExitTunnel;
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform, transform);
            vehicle = vehicleService.MainVehicle.Dynamics;

            _configuration.TryGetValue("Configuration_WeatherVolume", out _weatherVolume);

            // If the service is already ready, the rest of the setup runs at once with a null
            // argument; otherwise it runs from the ready event.
            if (environmentService.IsServiceReady)
                FinishInitialization(null);
            else
                environmentService.OnServiceReady += FinishInitialization;
        }

        protected override void UpdateManager()
        {
            float speed = vehicle.VehicleRigidbody.SpeedInKilometersPerHour();
            // Speed in the range 0 to 100 km/h is mapped onto the 0–1 Aquaplaning parameter. It is
            // set every frame, even when no aquaplaning event is playing.
            float aquaplaningNormalizedValue = MathUtils.Scale(speed, 0, 100, 0, 1);

            SetValue(AudioConstants.Parameters.Aquaplaning, aquaplaningNormalizedValue);
        }

        private void FinishInitialization(IService service) {
            // A non-null service means the call came from the ready event, which is removed here
            // so this part runs only once.
            if(service != null)
                environmentService.OnServiceReady -= FinishInitialization;

            OnEnvConfiguration(environmentService.EnvironmentConfig);
            SetState(AudioConstants.State.Tunnel_Out);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref weatherAudio, true);
            // Posts Weather_Off after stopping the tracked weather event, the same pair of steps
            // used when entering a tunnel.
            PlayEvent(AudioConstants.Event.Weather_Off, gameObject);

            environmentService.OnEnvConfiguration -= OnEnvConfiguration;
            environmentSwitchs.Clear();
            environmentSwitchs = null;
            cameraService.OnCeilingChanged -= OnCeilingChanged;
            vehicleService.OnCompletedSpawn -= OnExitTunnel;
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            AudioGroupID environmentSelected = GetCurrentEnvironment();

            if (environmentSelected == AudioConstants.Switch.None_ || isInsideTunnel)
            {
                PlayEvent(AudioConstants.Event.Weather_Off, gameObject);
            }
            else
            {
                // The switch is set before Weather_On is posted, and the previous weather event is
                // stopped first, so only one weather loop plays.
                SetSwitch(environmentSelected, gameObject);
                StopEvent(ref weatherAudio, true);
                weatherAudio = PlayEvent(AudioConstants.Event.Weather_On, gameObject);
                SetValue(AudioConstants.Parameters.WeatherVolume, _weatherVolume);
            }

            // The aquaplaning sound starts only while an AquaplaningModifier is applied and no
            // aquaplaning event is held. It stops once no such modifier remains, and the tunnel
            // flag does not affect it.
            if (environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier => modifier is AquaplaningModifier) && ObjectUtil.IsNull(aquaplaning))
            {
                aquaplaning = PlayEvent(AudioConstants.Event.Aquaplaning, gameObject);
            }
            else if (!environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier => modifier is AquaplaningModifier))
            {
                StopEvent(ref aquaplaning, true);
            }
        }

        private void OnCeilingChanged(bool isRoofed)
        {
            if (isRoofed)
                OnEnterTunnel();
            else
                OnExitTunnel();
        }

        private void OnEnterTunnel()
        {
            isInsideTunnel = true;
            StopEvent(ref weatherAudio, true);
            PlayEvent(AudioConstants.Event.Weather_Off, gameObject);
            // Entering a tunnel stops the weather and sets Tunnel_In. Leaving rebuilds the weather
            // from the current configuration, not from the state before entering.
            SetState(AudioConstants.State.Tunnel_In);
        }

        private void OnExitTunnel()
        {
            isInsideTunnel = false;
            OnEnvConfiguration(environmentService.EnvironmentConfig);
            SetState(AudioConstants.State.Tunnel_Out);
        }

        private AudioGroupID GetCurrentEnvironment()
        {
            AudioGroupID environment = AudioConstants.Switch.None_;
            foreach (var item in environmentService.EnvironmentConfig.ModifiersApplied)
            {
                // Skips modifiers whose switch at this intensity is None_, so the result is the
                // last applied modifier that has a real sound. For example, SUNNY then RAINY at
                // intensity 2 gives Weather_Rain_Mid, and SUNNY alone gives None_. An intensity
                // whose integer value is outside 0–3 throws ArgumentOutOfRangeException at the
                // list index.
                if (environmentSwitchs[item.ModifierType][(int)environmentService.EnvironmentConfig.CurrentIntensity] == AudioConstants.Switch.None_)
                {
                    continue;
                }
                else
                    environment = environmentSwitchs[item.ModifierType][(int)environmentService.EnvironmentConfig.CurrentIntensity];

            }

            return environment;
        }

        private void InitEnvironmentSwitchs()
        {
            environmentSwitchs = new Dictionary<EnvironmentParams.TModifiers, List<AudioGroupID>>();
            // Every modifier without a weather sound shares this one list instance, so changing it
            // affects all of those keys.
            var noWeatherSound = new List<AudioGroupID>() { AudioConstants.Switch.None_, AudioConstants.Switch.None_, AudioConstants.Switch.None_, AudioConstants.Switch.None_ };
            environmentSwitchs.Add(EnvironmentParams.TModifiers.SUNNY, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.CLOUDY, noWeatherSound);
            // Index 0 is None_ for every weather kind, so intensity value 0 plays no weather
            // sound.
            environmentSwitchs.Add(EnvironmentParams.TModifiers.RAINY, new List<AudioGroupID>()
            {
                AudioConstants.Switch.None_,
                AudioConstants.Switch.Weather_Rain_Low,
                AudioConstants.Switch.Weather_Rain_Mid,
                AudioConstants.Switch.Weather_Rain_High
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.HAIL, new List<AudioGroupID>()
            {
                AudioConstants.Switch.None_,
                AudioConstants.Switch.Weather_Hail_Low,
                AudioConstants.Switch.Weather_Hail_Mid,
                AudioConstants.Switch.Weather_Hail_High
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.FOG, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.WIND, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.AQUAPLANING, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.OIL, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DEGRADED_ASPHALT, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.ICY_ADHERENCE, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.SNOW, new List<AudioGroupID>()
            {
                AudioConstants.Switch.None_,
                AudioConstants.Switch.Weather_Snow_Low,
                AudioConstants.Switch.Weather_Snow_Mid,
                AudioConstants.Switch.Weather_Snow_High
            });
            environmentSwitchs.Add(EnvironmentParams.TModifiers.NONE, noWeatherSound);
            environmentSwitchs.Add(EnvironmentParams.TModifiers.DAYTIME, noWeatherSound);
        }
    }
}
