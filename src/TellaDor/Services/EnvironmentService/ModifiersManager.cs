/*
 * Base for every environment modifier manager. It receives its services through Zenject: simulator
 * modes, environment service, data bus and network are required, while replay and vehicle services
 * are optional. Each subclass sets _modifierManagerType in its constructor, and ModifiersType
 * reports it. Subclasses must implement SetPresetDefault, Apply and Revert; Initialize and Dispose
 * do nothing unless overridden. SetModifier, UpIntensity and DownIntensity throw unless a subclass
 * overrides them, so callers may use them only on managers that do.
 */
using System.Collections.Generic;
using System;
using Zenject;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Replay;

namespace TellaDor.Services.EnvironmentService
{
    public abstract class ModifiersManager : IModifiersManager
    {
        [Inject]
        protected ISimulatorModes _simulatorModes;
        [Inject]
        protected IEnvironmentService _envService;
        [Inject]
        protected IDataBusService _dataBusService;
        [Inject]
        protected INetworkMessageService _netMessage;
        /// <summary>
        /// Optional bindings stay null when not bound, which is why subclasses null-check them
        /// before use.
        /// </summary>
        [InjectOptional]
        protected ISceneReplayService _sceneReplayService;

        [InjectOptional]
        protected IVehicleService _vehicleService;

        protected EnvironmentParams.TModifiers _modifierManagerType;

        /// <summary>
        /// Separate from _modifierManagerType; ModifiersType reads only _modifierManagerType.
        /// </summary>
        protected EnvironmentParams.TModifiers modifierType;
        public EnvironmentParams.TModifiers ModifiersType { get { return _modifierManagerType; } }

        /// <summary>
        /// The last configuration given to Initialize or Apply, kept so a subclass can reapply it
        /// when the weather changes.
        /// </summary>
        protected EnvironmentConfigurationParams _environmentConfigurationOverride;

        public virtual void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
        }

        public abstract void SetPresetDefault(IModifierEnvironment modifier);

        public abstract void Apply(EnvironmentConfigurationParams environmentConfigurationOverride);

        public abstract void Revert();
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Throws NotImplementedException unless overridden.
        /// </summary>
        public virtual List<ModifierEnvironment> SetModifier(IModifierEnvironment modifierEnvironment, EnvironmentParams.TIntensity intensity)
        {
            throw new NotImplementedException();
        }

        public virtual bool UpIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity intensity)
        {
            throw new NotImplementedException();
        }

        public virtual bool DownIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity intensity)
        {
            throw new NotImplementedException();
        }
    }
}
