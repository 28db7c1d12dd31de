using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The scenery's dumpers: emptied by the user or set to a load level, what was unloaded into
    /// them, the cargo in the user's vehicle and the scene's unload zones.
    /// </summary>
    public interface ISceneryCargoManager
    {
        float SandUnloadedOnDumper { get; }
        float RocksUnloadedOnDumper { get; }
        float CargoInVehicle { get; }
        bool HasAnyZoneChange { get; }
        IEnumerable<UnloadZoneContainer> GetUnloadZoneContainers { get; }

        /// <summary>
        /// Raised when the dumpers are emptied, with each dumper's fill level before.
        /// </summary>
        event Action<float[]> OnUserClearDumpersLoad;

        /// <summary>
        /// Raised when the dumpers are set to a load level, which DumpersLoadLevelSettedFromPI keeps.
        /// </summary>
        event Action OnDumpersLoadLevelChanged;
        float DumpersLoadLevelSettedFromPI { get; }

        void SetDumpersEmptyFromUser();
        void SetDumpersLoadLevel0();
        void SetDumpersLoadLevel25();
        void SetDumpersLoadLevel50();
        void SetDumpersLoadLevel75();
        void SetDumpersLoadLevel100();
    }
}
