/*
 * Drives the snow-spray particles on the main vehicle's snowplow. The constructor fetches the plow
 * and starts a loop that runs roughly once per second. Each pass checks the vehicle speed and how
 * deep the blades cut into the snow. If either check fails, every system fades out. Otherwise each
 * system is played or faded by plow type and blade turn, and its start speed and size are scaled
 * by vehicle speed. Fades are coroutines tracked per system, so a later play can cancel them.
 * Clear nulls the dictionaries, so the handler cannot be used after it.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.EnvironmentService {
    internal class SnowParticleHandler {
        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private ICoroutineService _coroutineService;
        private ISnowPlow _snowPlow;

        /// <summary>
        /// The key set is the list of systems the loop drives, and the value is the blade side each
        /// system belongs to.
        /// </summary>
        private Dictionary<ParticleSystem, BladeParticleSystem.BladePosition> _currentParticleSystems;
        /// <summary>
        /// True while a fade-out runs for that system; it stops a second fade from starting and
        /// lets a play cancel the running one.
        /// </summary>
        private Dictionary<ParticleSystem, bool> _currentParticleIsStopping;
        /// <summary>
        /// Holds each running fade enumerator, so StopCoroutine can target that exact fade.
        /// </summary>
        private Dictionary<ParticleSystem, IEnumerator<float>> _currentFades;

        /// <summary>
        /// The debounced blade height; it gates the spray and also lifts the particles vertically.
        /// </summary>
        private float _currentAffectedHeight;
        private bool _isOn;
        private const float StopParticleFactor = 2;
        /// <summary>
        /// Serves two purposes: it is the update loop's period, and it is how long after a drop to
        /// zero a positive blade height keeps being ignored.
        /// </summary>
        private const float confirmationTime = 1f;
        /// <summary>
        /// These min and range values are shared by all systems. Each LoadParticleStaticValues call
        /// overwrites them, so the last system loaded sets them.
        /// </summary>
        private float _minStartSpeed;
        private float _minStartSize;
        private float _rangeStartSpeed;
        private float _rangeStartSize;
        /// <summary>
        /// A latch set whenever a blade height above zero is seen, so that only the first drop back
        /// to zero records a timestamp.
        /// </summary>
        private bool _saveAffectedHeight;
        private float _possibleFalsePositiveTime;


        /// <summary>
        /// Blade heights at or below 0.03 count as not being in the snow.
        /// </summary>
        private float negligibleHDif = 0.03f;
        /// <summary>
        /// Speeds are in km/h: no spray at 5 or below, and full intensity from 40 upward.
        /// </summary>
        private float minVehicleSpeed = 5f;
        private float maxVehSpeedToParticles = 40f;



        public SnowParticleHandler(IVehicleService vehicleService, ICoroutineService coroutineService, IEnvironmentService environmentService) {
            _vehicleService = vehicleService;
            _environmentService = environmentService;
            _coroutineService = coroutineService;
            // The plow is fetched once; its Type later decides both how systems are registered and
            // how they are played.
            _snowPlow = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISnowPlow>();
            InitializeParameters();
            // Starts the update loop straight away, with the first pass waiting one frame.
            _coroutineService.StartCoroutine(this, UpdateParticleSystems());
        }

        private void InitializeParameters() {
            _currentParticleSystems = new Dictionary<ParticleSystem, BladeParticleSystem.BladePosition>();
            _currentParticleIsStopping = new Dictionary<ParticleSystem, bool>();
            _currentFades = new Dictionary<ParticleSystem, IEnumerator<float>>();
        }

        /// <summary>
        /// Each child with an environment configuration component receives the current config at
        /// once and then subscribes to later changes. Systems are registered only for Wedge or Plow
        /// types; any other type registers none.
        /// </summary>
        public void AddParticleSystem(GameObject particleSystemParent, BladeParticleSystem.BladePosition bladePosition) {
            ParticleSystem[] particles = particleSystemParent.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles) {
                if (particle != null) {
                    ParticleSystemEnvironmentConfiguration particleEnvConfig =
                        particle.gameObject.GetComponent<ParticleSystemEnvironmentConfiguration>();
                    if (particleEnvConfig != null) {
                        particleEnvConfig.OnEnvConfiguration(_environmentService.EnvironmentConfig);
                        _environmentService.OnEnvConfiguration += particleEnvConfig.OnEnvConfiguration;
                    }
                }
            }

            if (_snowPlow.Type.Equals(SnowPlowType.Wedge))
                LoadWedgeParticleSystem(particleSystemParent, bladePosition);
            else if (_snowPlow.Type.Equals(SnowPlowType.Plow))
                LoadPlowParticleSystem(particleSystemParent, bladePosition);
        }


        private void LoadWedgeParticleSystem(GameObject particleSystemParent, BladeParticleSystem.BladePosition bladePosition) {
            ParticleSystem particle = particleSystemParent.GetComponentInChildren<ParticleSystem>();
            // Only the first ParticleSystem under the parent is registered. Adding a system that
            // is already registered throws ArgumentException.
            _currentParticleSystems.Add(particle, bladePosition);
            _currentParticleIsStopping.Add(particle, false);
            LoadParticleStaticValues(particle);
        }

        private void LoadParticleStaticValues(ParticleSystem particle) {
            _minStartSpeed = particle.main.startSpeed.constantMin;
            _minStartSize = particle.main.startSize.constantMin;
            // Storing the range lets intensity 0 to 1 map onto the min-to-max constants. Example:
            // a min of 2 and a max of 6 give a range of 4.
            _rangeStartSpeed = particle.main.startSpeed.constantMax - _minStartSpeed;
            _rangeStartSize = particle.main.startSize.constantMax - _minStartSize;
        }

        private void LoadPlowParticleSystem(GameObject particleSystemParent, BladeParticleSystem.BladePosition bladePosition) {
            ParticleSystem[] particles = particleSystemParent.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles) {
                _currentParticleIsStopping.Add(particle, false);
                _currentParticleSystems.Add(particle, bladePosition);
                // Only the first system keeps the given position and all later ones become Right.
                // Example: Left with three children gives Left, Right, Right.
                bladePosition = BladeParticleSystem.BladePosition.Right;
                LoadParticleStaticValues(particle);
            }
        }

        public void Clear() {
            // The loop and any fades are stopped before the dictionaries are nulled, so no
            // coroutine touches them afterwards.
            _coroutineService.StopAllCoroutines(this);
            foreach (ParticleSystem particleSystem in _currentParticleSystems.Keys) {
                ParticleSystemEnvironmentConfiguration particleSystemEnvironmentConfiguration =
                    particleSystem.gameObject.GetComponent<ParticleSystemEnvironmentConfiguration>();
                if (particleSystemEnvironmentConfiguration != null) {
                    _environmentService.OnEnvConfiguration -= particleSystemEnvironmentConfiguration.OnEnvConfiguration;
                }
            }

            _currentParticleSystems.Clear();
            _currentParticleSystems = null;
            _currentParticleIsStopping.Clear();
            _currentParticleIsStopping = null;
            _isOn = false;
        }

        private IEnumerator<float> UpdateParticleSystems() {
            _isOn = true;
            yield return CoroutineUtils.WaitForTheNextFrame();
            while (_isOn) {
                bool playSpray = true;

                // With nothing registered there is no spray, but the blade-height check below
                // still runs and keeps its debounce state current.
                if (_currentParticleSystems.Count < 1)
                    playSpray = false;

                if (!HasEnoughSpeed()) {
                    StopAllParticleSystems();
                    playSpray = false;
                }

                // This check is evaluated even when speed has already failed. It refreshes
                // _currentAffectedHeight, which UpdateParticleSystemsIntensity reads.
                if (!IsShovelLowerThanTheSnow()) {
                    StopAllParticleSystems();
                    playSpray = false;
                }

                if (playSpray) {
                    foreach (ParticleSystem particleSystem in _currentParticleSystems.Keys) {
                        if (_snowPlow.Type.Equals(SnowPlowType.Wedge)) {
                            PlayParticleSystems(particleSystem);
                        }
                        else if (_snowPlow.Type.Equals(SnowPlowType.Plow)) {
                            // The left blade's turn is split into three bands. Below 0.45 only
                            // Right systems play, from 0.45 up to 0.55 all of them play, and from
                            // 0.55 only Left systems play. Example: at 0.3, Right sprays and Left
                            // fades out.
                            if (_snowPlow.LeftBlade.TurnPercentage < 0.45f) {
                                if (_currentParticleSystems[particleSystem] == BladeParticleSystem.BladePosition.Right)
                                    PlayParticleSystems(particleSystem);
                                else {
                                    StopParticleSystem(particleSystem);
                                }
                            }
                            else if (_snowPlow.LeftBlade.TurnPercentage >= 0.45f && _snowPlow.LeftBlade.TurnPercentage < 0.55f) {
                                PlayParticleSystems(particleSystem);
                            }
                            else {
                                if (_currentParticleSystems[particleSystem] == BladeParticleSystem.BladePosition.Left)
                                    PlayParticleSystems(particleSystem);
                                else {
                                    StopParticleSystem(particleSystem);
                                }
                            }
                        }
                    }

                    UpdateParticleSystemsIntensity();
                }

                // Because the loop sleeps for a second, spray changes can lag by up to that long.
                yield return CoroutineUtils.WaitForSeconds(confirmationTime);
            }
        }

        private void UpdateParticleSystemsIntensity() {
            // Speed is capped at 40, and InverseLerp also clamps the low end. Example: 22.5 km/h
            // gives (22.5 - 5) / 35 = 0.5, 60 km/h gives 1, and 3 km/h gives 0.
            float clampedSpeed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > maxVehSpeedToParticles
                ? maxVehSpeedToParticles
                : _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();
            float vehicleSpeedPercentage = Mathf.InverseLerp(minVehicleSpeed, maxVehSpeedToParticles, clampedSpeed);
            foreach (ParticleSystem particle in _currentParticleSystems.Keys) {
                float intensity = vehicleSpeedPercentage;

                Vector3 pos = particle.transform.localPosition;

                // Each pass resets y to a fixed base plus the blade height, keeping x and z.
                particle.transform.localPosition =
                    new Vector3(pos.x, -0.7f + _currentAffectedHeight, pos.z);

                // On a wedge, a system whose blade turns past 0.6 drops to intensity 0. It keeps
                // playing, at its minimum start speed and size.
                if (_snowPlow.Type.Equals(SnowPlowType.Wedge) && ((_currentParticleSystems[particle] == BladeParticleSystem.BladePosition.Right &&
                    _snowPlow.RightBlade.TurnPercentage > 0.6f) || (_currentParticleSystems[particle] == BladeParticleSystem.BladePosition.Left &&
                    _snowPlow.LeftBlade.TurnPercentage > 0.6f)))
                    intensity = 0;

                ParticleSystem.MainModule settings = particle.main;
                // Example: with a min of 2, a range of 4 and an intensity of 0.5, the start speed
                // is 4.
                float startSpeed = intensity * _rangeStartSpeed + _minStartSpeed;
                settings.startSpeed = startSpeed;
                float startSize = intensity * _rangeStartSize + _minStartSize;
                settings.startSize = startSize;
            }
        }

        private void StopAllParticleSystems() {
            foreach (ParticleSystem particleSystem in _currentParticleSystems.Keys) {
                // A fade starts only for systems that are playing and not already fading. Any
                // older enumerator stored in _currentFades for that system is replaced.
                if (particleSystem.isPlaying && !_currentParticleIsStopping[particleSystem]) {
                    _currentFades[particleSystem] = WaitTimeAndBlur(StopParticleFactor, particleSystem);
                    _coroutineService.StartCoroutine(this, _currentFades[particleSystem]);
                }
            }
        }

        private void PlayParticleSystems(ParticleSystem particleSystem) {
            bool fadeInterrupted = false;

            // A system that is fading is still playing; its fade is cancelled so it can come back
            // at full alpha.
            if (particleSystem.isPlaying && _currentParticleIsStopping[particleSystem]) {
                // The running fade is stopped and its flag cleared.
                _coroutineService.StopCoroutine(this, _currentFades[particleSystem]);
                _currentParticleIsStopping[particleSystem] = false;
                fadeInterrupted = true;
            }

            // The fade has lowered alpha, so both gradient ends are reset to alpha 1 with their
            // RGB kept before Play.
            if (!particleSystem.isPlaying || fadeInterrupted) {
                ParticleSystem.MainModule settings = particleSystem.main;
                Color max = settings.startColor.colorMax;
                Color min = settings.startColor.colorMin;
                max = new Color(max.r, max.g, max.b, 1);
                min = new Color(min.r, min.g, min.b, 1);
                settings.startColor = new ParticleSystem.MinMaxGradient(min, max);
                particleSystem.Play();
            }
        }

        private void StopParticleSystem(ParticleSystem particleSystem) {
            // Same guard as StopAllParticleSystems, but applied to a single system.
            if (particleSystem.isPlaying && !_currentParticleIsStopping[particleSystem]) {
                _currentFades[particleSystem] = WaitTimeAndBlur(StopParticleFactor, particleSystem);
                _coroutineService.StartCoroutine(this, _currentFades[particleSystem]);
            }
        }

        /// <summary>
        /// Each frame lowers alpha by 1 / (StopParticleFactor * time), where time starts at 5 and
        /// drops by 0.02 per frame. Example: the first step is 1 / (2 * 5) = 0.1, so full alpha
        /// takes about ten frames to reach zero.
        /// </summary>
        private IEnumerator<float> WaitTimeAndBlur(float StopParticleFactor, ParticleSystem particleSystem) {
            _currentParticleIsStopping[particleSystem] = true;
            float time = 5;

            while (particleSystem.main.startColor.color.a > 0) {
                ParticleSystem.MainModule settings = particleSystem.main;
                Color max = settings.startColor.colorMax;
                Color min = settings.startColor.colorMin;
                max = new Color(max.r, max.g, max.b, max.a - 1f / (StopParticleFactor * time));
                min = new Color(min.r, min.g, min.b, min.a - 1f / (StopParticleFactor * time));
                settings.startColor = new ParticleSystem.MinMaxGradient(min, max);
                time -= 0.02f;
                yield return CoroutineUtils.WaitForTheNextFrame();
            }

            // Stops only once alpha reaches zero. It then clears the flag so a later stop can fade
            // the system again.
            particleSystem.Stop();
            _currentParticleIsStopping[particleSystem] = false;
        }

        private bool IsShovelLowerThanTheSnow() {
            // The deeper of the two blades decides the height.
            float maxAffectedHeight = _snowPlow.LeftBlade.AffectedHeight;
            if (_snowPlow.RightBlade.AffectedHeight > maxAffectedHeight)
                maxAffectedHeight = _snowPlow.RightBlade.AffectedHeight;
            // The height reads as zero unless the check below accepts it.
            _currentAffectedHeight = 0;

            if (maxAffectedHeight > 0)
                _saveAffectedHeight = true;

            // Example: a height of 0 at t = 11 records 11. A height of 0.1 at t = 11.5 still reads
            // as 0, and it is used only once t is past 12.
            if (_saveAffectedHeight && maxAffectedHeight <= 0) {
                _possibleFalsePositiveTime = Time.time;
                _saveAffectedHeight = false;
            }

            if (Time.time - _possibleFalsePositiveTime > confirmationTime)
                _currentAffectedHeight = maxAffectedHeight > 0 ? maxAffectedHeight : 0;

            // True only when the accepted height exceeds the 0.03 threshold.
            return _currentAffectedHeight > negligibleHDif;
        }

        private bool HasEnoughSpeed() {
            // Strictly above 5 km/h, so exactly 5 stops the spray.
            return _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > minVehicleSpeed;
        }
    }
}
