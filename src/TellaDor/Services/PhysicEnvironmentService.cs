/*
 * Configures ground physics, wind and snow for a driving scene and keeps them in step with the
 * weather service. On scene initialization it builds the ground material manager through a factory
 * and swaps each collider's physic material for the manager's same-named instance. It then sets up
 * wind drag and a tire-pressure adjuster, and raises OnServiceReady. Once the vehicle service
 * reports ready, it attaches a chains listener and an adherence component and builds
 * PhysicEnvironmentManager. That manager turns weather modifiers, ceiling changes and snow events
 * into ground weather, asphalt material swaps and adherence calls. FinalizeInScene detaches these
 * listeners and drops the cached collider and material arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.SceneManagement;
using VehicleFactory;
using VehiclePhysics;
using VehicleDynamics;
using VehicleDynamics.RoadElements.Weather;
using Perception;
using Enumerable = System.Linq.Enumerable;


namespace TellaDor.Services
{
    public partial class PhysicEnvironmentService : MonoService, IPhysicEnvironmentService
    {
        /// <summary>
        /// Created on each initialization by groundFactory. The ground, wind, collider-remap and
        /// tire-pressure steps below all read it, and those steps run only when creation returned a
        /// non-null instance.
        /// </summary>
        private ExtendedGroundMaterialManager extendedGroundMaterialManager;
        private GroundFactory groundFactory;

        #region Enviroment

        private IEnvironmentService environmentService;
        private IEnvironmentComponents envComponents;

        #endregion

        #region Initialization

        private Configuration.IConfiguration _configuration;
        private IVehicleConfigurationParserService vehicleParser;
        private IVehicleService vehicleService;

        /// <summary>
        /// Snapshot of the active colliders in loaded scenes, taken once during initialization and
        /// cleared in FinalizeInScene.
        /// </summary>
        private Collider[] allColliders = null;
        private UserVehiclePickup userVehicle;
        private ITransfer transfer;
        


        #endregion

        #region Snow

        /// <summary>
        /// Assigned through the Unity inspector rather than injected, so it must be set on the
        /// component before either InitializeInScene overload runs.
        /// </summary>
        [SerializeField] private PhysicSnowManager snowManager;

        #endregion

        #region Wind

        /// <summary>
        /// Built in SetWindSettings. The wind methods and the OnChangeWindDirection accessors
        /// forward to it, so they need initialization to have succeeded first.
        /// </summary>
        private PhysicWindManager windManager;

        #endregion

        /// <summary>
        /// Added as a component in OnVehicleReady, so it exists only after the vehicle service has
        /// reported ready.
        /// </summary>
        private PhysicAdherenceManager adherenceManager;
        /// <summary>
        /// Also created in OnVehicleReady and may still be null at finalize, hence the
        /// null-conditional Dispose there.
        /// </summary>
        private PhysicEnvironmentManager environmentManager;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Directions relative to the user; PhysicWindManager maps each one to a compass key and a
        /// unit vector.
        /// </summary>
        public enum WindDirection
        {
            FRONT,
            BACK,
            LEFT,
            RIGHT
        }

        public PhysicMaterial[] PhysicMaterialsAvailable { get; private set; }
        public DragForceManager WindManager { get; private set; }

        /// <summary>
        /// Zenject calls this with the scene's bindings. Registering with the orchestrator here is
        /// what makes the scene initialization and finalization callbacks reach this service later.
        /// </summary>
        [Zenject.Inject]
        public void Inject(GroundFactory groundFactory, IEnvironmentService environmentService,
            Configuration.IConfiguration configuration, IVehicleConfigurationParserService vehicleParser,
            IEnvironmentComponents envComponents, IOrchestrator orchestrator, IVehicleService vehicleService)
        {
            this.groundFactory = groundFactory;
            this.environmentService = environmentService;
            _configuration = configuration;
            this.vehicleParser = vehicleParser;
            this.envComponents = envComponents;
            this.vehicleService = vehicleService;
            
            SubscribeToFlow(orchestrator);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        #region IInitializeInScene

        /// <summary>
        /// This overload only prepares the snow manager with the environment components and does
        /// none of the ground or wind setup.
        /// </summary>
        public void InitializeInScene()
        {
            snowManager.Init(envComponents);
        }
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // Refuses a second live instance: it reports InitializationFail and returns before any
            // manager is created or any event is subscribed.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceErrorCode.InitializationFail, ErrorCode.ServiceOnStartError,
                    $"Service {ServiceName} has been instanced twice");
                return;
            }
            snowManager.Init();

            extendedGroundMaterialManager = groundFactory.Create();
            
            // Ground initialization (the rumble check, then the manager's own setup) must finish
            // before its materials are read further down.
            if (ObjectUtil.IsNotNull(extendedGroundMaterialManager))
                InitializeExtendedGroundMat();

            // Subscribed whether or not a ground manager was created; OnVehicleReady does the
            // vehicle-dependent half of the setup.
            vehicleService.OnServiceReady += OnVehicleReady;

            // These steps run in a required order. The wind needs the DragForceManager on the
            // ground manager, and the collider snapshot must exist before the remap that walks it.
            // Readiness is announced only after all of them.
            if (ObjectUtil.IsNotNull(extendedGroundMaterialManager))
            {
                TransformUtils.AddTransformTo(transform, "Environment");
                extendedGroundMaterialManager.transform.SetParent(transform);
                PhysicMaterialsAvailable = extendedGroundMaterialManager.GetExistentPhysicMaterials();
                SetWindSettings();
                GetAllColliders();
                ChangePhysicsMaterialsWhenSceneLoadedFromBundle(allColliders);
                CreatePhysicMaterialManager();
                IsServiceReady = true;
                if (ObjectUtil.IsNotNull(OnServiceReady)) OnServiceReady.Invoke(this);
            }
            else
            {
                NotifyErrorGroundManagerNotFound();
            }
        }

        /// <summary>
        /// Only created on the successful path, so UpdatePhysicMaterialWithPressureTire needs
        /// initialization to have succeeded.
        /// </summary>
        private void CreatePhysicMaterialManager()
        {
            physicMaterialManager = new PhysicTirePressureManager(extendedGroundMaterialManager);
        }

        /// <summary>
        /// Runs when the vehicle service is ready, because everything here reads
        /// vehicleService.MainVehicle.
        /// </summary>
        private void OnVehicleReady(IService service)
        {
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            if (userVehicle != null)   
            {
                transfer = userVehicle.Dynamics.GetInteriorComponent<ITransfer>();

                // Listens for chain changes and calls OnChains once right away, so the ground
                // reflects the chains already fitted.
                transfer.OnChains += OnChains;
                OnChains();
            }

            // Starts disabled; PhysicEnvironmentManager drives it through BadAdherence and
            // OriginalAdhenrence calls instead.
            adherenceManager = gameObject.AddComponent<PhysicAdherenceManager>();
            adherenceManager.enabled = false;
            adherenceManager.Init(vehicleService);

            // Built last because it takes the adherence manager just created and subscribes to the
            // vehicle's perception controller.
            SetEnvironmentSettings();
        }

        private void SetWindSettings()
        {
            // Reads the drag component from the ground manager's GameObject; PhysicWindManager
            // writes the space, velocity and gusts on it.
            DragForceManager dragforceManager = extendedGroundMaterialManager.GetComponent<DragForceManager>();
            windManager = new PhysicWindManager(dragforceManager, vehicleParser, environmentService);
        }

        private void SetEnvironmentSettings()
        {
            environmentManager = new PhysicEnvironmentManager(environmentService, envComponents, vehicleService,
                extendedGroundMaterialManager, adherenceManager);
        }


        #endregion

        #region Wind

        public void SetWindDirection(WindDirection direction)
        {
            windManager.SetWindDirection(direction);
        }

        public string GetMenuKeyWindDirection(WindDirection direction)
        {
            return windManager.GetMenuKeyWindDirection(direction);
        }

        /// <summary>
        /// The custom accessors hand handlers straight to the wind manager's event, so subscribing
        /// needs windManager to exist.
        /// </summary>
        public event Action<WindDirection> OnChangeWindDirection
        {
            add => windManager.OnChangeWindDirection += value;
            remove => windManager.OnChangeWindDirection -= value;
        }

        public WindDirection CurrentWindDirection => windManager.CurrentWindDirection;

        #endregion

        /// <summary>
        /// Only clears readiness; subscriptions and managers are released in FinalizeInScene.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        /// <summary>
        /// Because IsSceneLoadedFromBundle returns true, this runs on every successful
        /// initialization. Each collider's shared material is replaced by the ground manager's
        /// material of the same name when one exists. Each entry of the configuration's
        /// allowedGrounds array is rewritten in place the same way. Colliders without a shared
        /// material are left alone.
        /// </summary>
        private void ChangePhysicsMaterialsWhenSceneLoadedFromBundle(Collider[] colliders)
        {
            if (IsSceneLoadedFromBundle())
            {
                var physicMaterials = extendedGroundMaterialManager.GroundMaterials.Select(gm => gm.physicMaterial)
                    .ToArray();

                foreach (var c in colliders)
                {
                    if (c.sharedMaterial != null)
                    {
                        c.sharedMaterial = ChangePhysicMaterialWithSameNameButDifferentHash(c.sharedMaterial, physicMaterials);
                    }

                    
                }

                var allowedGrounds = _configuration.GetSetting<BasicScenerySetting>().allowedGrounds;
                for (int k = 0; k < allowedGrounds.Length; k++)
                {
                    allowedGrounds[k] =
                        ChangePhysicMaterialWithSameNameButDifferentHash(allowedGrounds[k], physicMaterials);
                }
                
            }
        }

        /// <summary>
        /// Linear search that returns the first non-null candidate whose name equals the original's
        /// but which is a different object, and otherwise the original itself. Example: a collider
        /// using a loaded "Asphalt" material, where the list holds another object named "Asphalt",
        /// gets that other object. If the list holds the very same object, nothing changes.
        /// </summary>
        private PhysicMaterial ChangePhysicMaterialWithSameNameButDifferentHash(PhysicMaterial original, PhysicMaterial[] physicMaterials)
        {
            for (int i = 0; i < physicMaterials.Length; i++)
            {
                PhysicMaterial physicMaterial = physicMaterials[i];
                if (physicMaterial == null) continue;
                bool sameName = original.name == physicMaterial.name && original != physicMaterial;
                if (sameName)
                {
                    return physicMaterial;
                }
            }

            return original;
        }

        public float GetSnowHeight(Vector3 position)
        {
            return snowManager.GetSnowHeight(position);
        }

        /// <summary>
        /// Passes the vehicle's current chain flag to the ground manager; it depends on userVehicle
        /// having been set in OnVehicleReady.
        /// </summary>
        private void OnChains()
        {
            extendedGroundMaterialManager.UpdateWeatherWithChains(userVehicle.activeChains);
        }

        private bool IsSceneLoadedFromBundle()
        {
            return true;
        }

        /// <summary>
        /// Readiness stays false, and OnServiceFailed listeners get the message together with the
        /// error codes.
        /// </summary>
        private void NotifyErrorGroundManagerNotFound()
        {
            string serviceName = typeof(IPhysicEnvironmentService).ToString();
            string message = "Ground Manager not found. All grounds will have the default behaviour";
            Debug.LogError(message);
            IsServiceReady = false;
            if (ObjectUtil.IsNotNull(OnServiceFailed)) OnServiceFailed.Invoke(this, ServiceErrorCode.ServiceOnStartError, ErrorCode.NullReferenceException, message);
        }

        /// <summary>
        /// Detaches the chain and vehicle listeners, disposes both managers and drops the collider
        /// and material arrays so the next initialization starts fresh.
        /// </summary>
        public void FinalizeInScene()
        {
            if(transfer != null)
                transfer.OnChains -= OnChains;
            vehicleService.OnServiceReady -= OnVehicleReady;
            
            windManager.Dispose();
            environmentManager?.Dispose();
            allColliders = null;
            PhysicMaterialsAvailable = null;
        }

        private void GetAllColliders()
        {
            allColliders = FindObjectsOfType<Collider>();
        }

        void InitializeExtendedGroundMat()
        {
            CheckRumbleEffect();
            extendedGroundMaterialManager.InitializationManager();
        }

        void CheckRumbleEffect()
        {
            // Rumble is switched on only when the setting converts to exactly 1; any other number
            // leaves it as the ground manager had it.
            if (Convert.ToInt32(_configuration.GetValue("Configuration_RumbleEffect")).Equals(1))
                extendedGroundMaterialManager.ActivateRumbleEffect(true);
        }

        #region PressureTire

        private PhysicTirePressureManager physicMaterialManager;

        /// <summary>
        /// Delegates to the tire pressure manager; the type must be one of its setting keys.
        /// </summary>
        public void UpdatePhysicMaterialWithPressureTire(string type)
        {
            physicMaterialManager.UpdatePhysicMaterialWithPressureTire(type);
        }

        #endregion



        /// <summary>
        /// Translates environment-service events into ground state. Weather modifiers pick the
        /// ground weather and intensity, and asphalt-degrading modifiers swap the physic material
        /// on asphalt colliders. Icy-adherence modifiers toggle the adherence manager, and snow
        /// events set the snow thickness. While the vehicle is under a ceiling, lockEnviroment
        /// holds the ground dry and modifier and configuration events are ignored.
        /// </summary>
        public class PhysicEnvironmentManager
        {
            private readonly IEnvironmentService environmentService;
            private IEnvironmentComponents envComponents;
            private ExtendedGroundMaterialManager extendedGroundMaterialManager;
            private IVehicleService vehicleService;

            /// <summary>
            /// Colliders whose shared material was the "Asphalt" material at construction. They are
            /// kept so ChangeAsphaltState can switch them back and forth, since after a swap they
            /// no longer match that material. Colliders created later aren't included.
            /// </summary>
            private Collider[] asphaltColliders;


            private IVehiclePerceptionController _vehiclePerception;
            private PhysicAdherenceManager adherenceManager;
            private bool lockEnviroment;

            /// <summary>
            /// The environment subscriptions made here are undone in Dispose. Construction requires
            /// MainVehicle and its perception controller to exist.
            /// </summary>
            public PhysicEnvironmentManager(IEnvironmentService environment, IEnvironmentComponents envComponents, IVehicleService vehicleService, ExtendedGroundMaterialManager extendedGroundMaterialManager, PhysicAdherenceManager adherenceManager)
            {
                environmentService = environment;
                this.envComponents = envComponents;
                this.extendedGroundMaterialManager = extendedGroundMaterialManager;
                this.vehicleService = vehicleService;
                this.adherenceManager = adherenceManager;


                environmentService.OnServiceReady += OnEnvironmentReady;
                environmentService.OnModifierEnabled += OnEnvironmentModifierApplied;
                environmentService.OnModifierDisabled += OnEnvironmentModifierRemoved;
                environmentService.OnEnvConfiguration += OnEnvConfiguration;

                _vehiclePerception = vehicleService.MainVehicle.PerceptionController;

                _vehiclePerception.OnCeilingChanged += OnCeilingChanged;

                GetAsphaltColliders();
            }

            /// <summary>
            /// Entering under a ceiling forces Dry at intensity 0.5. Leaving re-derives the
            /// weather, asphalt and adherence from the modifiers currently applied, because events
            /// that arrived while locked were dropped.
            /// </summary>
            private void OnCeilingChanged(bool value)
            {
                lockEnviroment = value;
               if(value)
               {
                   ChangeEnvironment(WeatherGroundMaterialData.Weather.Dry, 0.5f);
               }
               else
               {
                   UpdateGroundByEnvironment();
                   ChangeAsphaltState(environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier =>
                       modifier is DegradedAsphaltModifier));
                   if (environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier =>
                       modifier is IcyAdherentModifier))
                       adherenceManager.BadAdherence();
                   else
                       adherenceManager.OriginalAdhenrence();
               }
            }

            /// <summary>
            /// Snow-level wiring happens only when a deformable surface exists, and the current
            /// thickness is applied at once rather than waiting for the first event.
            /// </summary>
            private void OnEnvironmentReady(IService service)
            {
                if (envComponents.DeformableSurfaceEnvironment != null)
                {
                    Debug.Log($"PhysicEnvironmentService>>OnEnvironmentReady(...) >> Está disponible el DeformableSurfaceEnvironment");
                    envComponents.DeformableSurfaceEnvironment.OnEnvEvent += OnSnowLevelModified;
                    UpdateSnowLevelByEnvironment();
                }
                else
                {
                    Debug.Log($"PhysicEnvironmentService>>OnEnvironmentReady(...) >> No está disponible el DeformableSurfaceEnvironment");
                }
            }

            /// <summary>
            /// Applied and removed modifiers are handled symmetrically with the method below, and
            /// both ignore events while locked. Weather such as rain or ice is not chosen here but
            /// through OnEnvConfiguration.
            /// </summary>
            private void OnEnvironmentModifierApplied(IModifierEnvironment modifier)
            {
                if (lockEnviroment) return;
                if (modifier is DegradedAsphaltModifier)
                {
                    ChangeAsphaltState(true);
                }

                if (modifier is IcyAdherentModifier)
                {
                    adherenceManager.BadAdherence();
                }
            }

            private void OnEnvironmentModifierRemoved(IModifierEnvironment environmentmodifier)
            {
                if (lockEnviroment) return;
                if (environmentmodifier is DegradedAsphaltModifier)
                {
                    ChangeAsphaltState(false);
                }

                if (environmentmodifier is IcyAdherentModifier)
                {
                    adherenceManager.OriginalAdhenrence();
                }
            }

            private void OnSnowLevelModified(IEnvironmentEvent environmentEvent, bool isEnabled)
            {
                Debug.Log($"PhysicEnvironmentService>>OnSnowLevelModified(...) >> environmentEvent is DeformableSurfaceEnvironment?: {environmentEvent is DeformableSurfaceEnvironment}");
                if (environmentEvent is DeformableSurfaceEnvironment)
                {
                    UpdateSnowLevelByEnvironment();
                }
            }

            /// <summary>
            /// Picks one weather by priority. Any icy or oil modifier gives Icy at intensity 1, and
            /// snow alone gives Icy scaled by CurrentIntensity. Otherwise aquaplaning sets
            /// Aquaplaning at 1, but only above 75 km/h, and leaves the ground unchanged at lower
            /// speeds. Otherwise rain or hail gives Wet, and no such modifier gives Dry, both
            /// scaled. Scaling is the intensity's integer value divided by 3, so 2 gives about
            /// 0.667 and 3 gives 1.
            /// </summary>
            private void UpdateGroundByEnvironment()
            {
                bool icy = environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier =>
                    modifier is IcyModifier || modifier is OilModifier || modifier is SnowModifier);
                if (icy)
                {
                    if (environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier =>
                        modifier is IcyModifier || modifier is OilModifier))
                        ChangeEnvironment(WeatherGroundMaterialData.Weather.Icy, 1);
                    else
                        ChangeEnvironment(WeatherGroundMaterialData.Weather.Icy,
                            (int) environmentService.EnvironmentConfig.CurrentIntensity / 3f);
                }
                else
                {
                    bool aquaplaning = environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier =>
                        modifier is AquaplaningModifier);
                    if (aquaplaning)
                    {
                        if(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > 75)
                            ChangeEnvironment(WeatherGroundMaterialData.Weather.Aquaplaning, 1);
                    }
                    else
                    {
                        bool wet = environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier =>
                            modifier is AquaplaningModifier || modifier is HailModifier || modifier is RainyModifier);
                        if (wet)
                        {
                            ChangeEnvironment(WeatherGroundMaterialData.Weather.Wet,
                                (int) environmentService.EnvironmentConfig.CurrentIntensity / 3f);
                        }
                        else
                            ChangeEnvironment(WeatherGroundMaterialData.Weather.Dry,
                                (int) environmentService.EnvironmentConfig.CurrentIntensity / 3f);
                    }
                }
            }

            /// <summary>
            /// Configuration changes re-run the whole ground selection unless a ceiling has locked
            /// it.
            /// </summary>
            private void OnEnvConfiguration(IEnvironmentConfiguration environmentconfiguration)
            {
                if (lockEnviroment) return;
                UpdateGroundByEnvironment();
            }

            /// <summary>
            /// The snow level comes from the deformable surface's default thickness, not from the
            /// event's data.
            /// </summary>
            private void UpdateSnowLevelByEnvironment()
            {
                ChangeSnowLevel(envComponents.DeformableSurfaceEnvironment.ThicknessSnowDefault);
            }


            private void ChangeEnvironment(WeatherGroundMaterialData.Weather weather, float intesity)
            {
                extendedGroundMaterialManager.UpdateWeather(weather, intesity);
            }

            private void ChangeSnowLevel(ThicknessSnowMode snowLevel)
            {
                extendedGroundMaterialManager.UpdateSnowLevel(snowLevel);
            }


            /// <summary>
            /// Example: isDegraded true looks up "DegradedAsphalt" and assigns its physic material
            /// to every collider in asphaltColliders, and false restores "Asphalt".
            /// </summary>
            private void ChangeAsphaltState(bool isDegraded)
            {
                string newStateAsphalt = isDegraded ? "DegradedAsphalt" : "Asphalt";
                PhysicMaterial newphysicMaterial = extendedGroundMaterialManager.GetExtendedGroundMaterial(newStateAsphalt).physicMaterial;
                foreach (Collider asphaltwheelCollider in asphaltColliders)
                {
                    asphaltwheelCollider.sharedMaterial = newphysicMaterial;
                }
            }


            /// <summary>
            /// Matches by object reference, so only colliders already holding the manager's own
            /// Asphalt instance are collected, as the outer service's remap arranges.
            /// </summary>
            private void GetAsphaltColliders()
            {
                PhysicMaterial aspalth = extendedGroundMaterialManager.GetExtendedGroundMaterial("Asphalt").physicMaterial;

                asphaltColliders = FindObjectsOfType<Collider>().Where(c => c.sharedMaterial == aspalth).ToArray();
            }

            public void Dispose()
            {
                // Disable Environment subscriptions
                environmentService.OnServiceReady -= OnEnvironmentReady;
                environmentService.OnModifierEnabled -= OnEnvironmentModifierApplied;
                environmentService.OnModifierDisabled -= OnEnvironmentModifierRemoved;
                environmentService.OnEnvConfiguration -= OnEnvConfiguration;
                asphaltColliders = null;
                // The snow listener was only attached when the deformable surface existed, so the
                // same check guards its removal.
                if (envComponents.DeformableSurfaceEnvironment != null)
                    envComponents.DeformableSurfaceEnvironment.OnEnvEvent -= OnSnowLevelModified;
            }
        }

        /// <summary>
        /// Zenject factory whose Create supplies the ExtendedGroundMaterialManager used for each
        /// initialization.
        /// </summary>
        public class GroundFactory : Zenject.Factory<ExtendedGroundMaterialManager>
        {
            
        }

        public partial class PhysicWindManager
        {
            private readonly IEnvironmentService environment;
            private DragForceManager WindManager { get; set; }

            /// <summary>
            /// Maps each intensity level, both by enum and by its name string, to a speed; see
            /// CreateDictionaries.
            /// </summary>
            private MultiKeyDictionary<EnvironmentParams.TIntensity, string, float> intensityDict;

            public event Action<WindDirection> OnChangeWindDirection;
            private Dictionary<string, Space> spaceDict;

            private float intensity;

            public WindDirection CurrentWindDirection { get; private set; }

            /// <summary>
            /// Start-up values come from the vehicle parser's string keys: the space must be
            /// "WORLD" or "SELF", the direction a compass name and the intensity a level name.
            /// Gusts are always enabled. Later wind configuration events change only the intensity.
            /// </summary>
            public PhysicWindManager(DragForceManager windManager, IVehicleConfigurationParserService parser , IEnvironmentService environment)
            {
                WindManager = windManager;
                this.environment = environment;

                environment.OnWindConfiguration += OnWindConfiguration;
                CreateDictionaries();
                SetSpace(spaceDict[parser.WindSpace]);
                direction = directionDict[parser.WindDirection];
                intensity = intensityDict[parser.WindIntesity];
                // Looks the enum back up from the compass string, so CurrentWindDirection agrees
                // with the vector set just above.
                CurrentWindDirection = directionDict.GetPrimaryKey(parser.WindDirection);
                
                SetVelocity();
                HasGusts(true);
            }

            /// <summary>
            /// The direction argument is not used; the direction changes only through
            /// SetWindDirection.
            /// </summary>
            private void OnWindConfiguration(EnvironmentParams.TIntensity windIntensity, EnvironmentParams.TDirection windDirection)
            {
                intensity = intensityDict[windIntensity];
                SetVelocity();
            }

            /// <summary>
            /// Sets the enum, its vector and the drag velocity, and only then tells listeners, so
            /// handlers see the new state.
            /// </summary>
            public void SetWindDirection(WindDirection directionEnum)
            {
                CurrentWindDirection = directionEnum;
                direction = directionDict[CurrentWindDirection];
                SetVelocity();
                OnChangeWindDirection?.Invoke(CurrentWindDirection);
            }

            /// <summary>
            /// Returns the compass name for a relative direction, for example "NORTH" for FRONT.
            /// </summary>
            public string GetMenuKeyWindDirection(WindDirection direction)
            {
                return directionDict.GetSubKey(direction);
            }

            private void SetSpace(Space space)
            {
                WindManager.space = space;
            }

            /// <summary>
            /// The velocity is the unit direction scaled by the intensity speed. MODERATE with LEFT
            /// gives (-30, 0, 0), and NONE gives zero in any direction.
            /// </summary>
            private void SetVelocity()
            {
                velocity = direction * intensity;
                SetVelocity(velocity);
            }
            
            private void SetVelocity(Vector3 velocity)
            {
                WindManager.mainVelocity = velocity;
            }

            private void HasGusts(bool hasGust)
            {
                WindManager.hasGusts = hasGust;
            }

            /// <summary>
            /// The intensity speeds are 0, 10, 30 and 37. FRONT, RIGHT, LEFT and BACK map to north,
            /// east, west and south with the forward, right, left and back unit vectors.
            /// </summary>
            private void CreateDictionaries()
            {
                intensityDict = new MultiKeyDictionary<EnvironmentParams.TIntensity, string, float>();
                intensityDict.Add(EnvironmentParams.TIntensity.NONE, "NONE", 0);
                intensityDict.Add(EnvironmentParams.TIntensity.LOW, "LOW", 10);
                intensityDict.Add(EnvironmentParams.TIntensity.MODERATE, "MODERATE", 30);
                intensityDict.Add(EnvironmentParams.TIntensity.HIGH, "HIGH", 37);

                directionDict = new MultiKeyDictionary<WindDirection, string ,Vector3>();
                directionDict.Add(WindDirection.FRONT, "NORTH", Vector3.forward);
                directionDict.Add(WindDirection.RIGHT, "EAST", Vector3.right);
                directionDict.Add(WindDirection.LEFT, "WEST", Vector3.left);
                directionDict.Add(WindDirection.BACK, "SOUTH", Vector3.back);

                spaceDict = new Dictionary<string, Space>
                {
                    { "WORLD", Space.World },
                    { "SELF", Space.Self }
                };
            }

            /// <summary>
            /// Clears and drops all three maps, so no direction or intensity lookup works
            /// afterwards; the owner calls it from FinalizeInScene.
            /// </summary>
            public void Dispose()
            {
                environment.OnWindConfiguration -= OnWindConfiguration;
                intensityDict.Clear();
                directionDict.Clear();
                spaceDict.Clear();
                intensityDict = null;
                directionDict = null;
                spaceDict = null;
            }
        }
    }
}
