/*
 * Checks dumper filling in two independent ways. When the cargo manager reports the user clearing
 * dumper loads, one infraction fires if any dumper's fill level lies strictly between 0 and 1.
 * Separately, on frames where the manager flags a zone change, Update recomputes whether any
 * unload zone's cargo ratio exceeds 1.2. Update feeds that result every frame to a signal edge
 * whose OnHigh fires the infraction.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class WrongDumperFillOperationInfraction : InfractionMonobehaviour
    {
        private IDeformableTerrainsOperationsService deformableTerrainsService;
        private ISceneryCargoManager cargoManager;

        private FilteredSignalEdge flankedOverloadDumper;
        private bool overloadDumper;

        [Inject]
        private void Inject(IDeformableTerrainsOperationsService deformableTerrainsService)
        {
            enabled = false;
            this.deformableTerrainsService = deformableTerrainsService;
        }

        public override void Init()
        {
            // With no service, cargoManager stays null and the component stays disabled.
            if (deformableTerrainsService != null)
                cargoManager = deformableTerrainsService.GetCargoManager();

            if (cargoManager != null)
            {
                cargoManager.OnUserClearDumpersLoad += OnUserClearDumpers;
                flankedOverloadDumper = new FilteredSignalEdge(0, 1);
                flankedOverloadDumper.OnHigh += OnOverloadDumper;
                enabled = true;
                _initialized = true;
            }
        }

        private void OnOverloadDumper()
        {
            FireInfractionEvent();
        }

        private void OnUserClearDumpers(float[] dumpersFillLevels)
        {
            bool infractionFired = false;
            for (int i = 0; i < dumpersFillLevels.Length; i++)
            {
                // At most one event per call; e.g. levels [1, 0.4, 0.7] fire once at index 1, [0,
                // 1] fires nothing, and an empty array fires nothing.
                if (dumpersFillLevels[i] > 0f && dumpersFillLevels[i] < 1f && !infractionFired)
                {
                    FireInfractionEvent();
                    infractionFired = true;
                }
            }

            infractionFired = false;
        }

        public override bool IsInfringing()
        {
            return flankedOverloadDumper != null && flankedOverloadDumper.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                cargoManager.OnUserClearDumpersLoad -= OnUserClearDumpers;
        }

        /// <summary>
        /// No _initialized guard; Update relies on enabled staying false unless Init found a cargo
        /// manager.
        /// </summary>
        private void Update()
        {
            // overloadDumper is recomputed only on frames with a zone change; otherwise its last
            // value is fed again.
            if (cargoManager.HasAnyZoneChange)
            {
                overloadDumper = false;
                foreach (var unloadZone in cargoManager.GetUnloadZoneContainers)
                {
                    // Strictly greater; e.g. a ratio of 1.25 sets the flag and exactly 1.2 does
                    // not.
                    if (unloadZone.GetCargoRatio > 1.2f)
                        overloadDumper = true;
                }
            }

            flankedOverloadDumper.Update(overloadDumper);
        }
    }
}
