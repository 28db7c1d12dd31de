/*
 * Fires an infraction whenever the sand or rock totals unloaded on the dumper change between
 * frames. Init takes the cargo manager from the optional deformable-terrain service, snapshots
 * both totals and enables the component. Each Update compares the current totals with the last
 * snapshot and feeds any change to a signal edge whose OnHigh raises the event. It then takes a
 * fresh snapshot.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class UnloadWhileMovingInfraction : InfractionMonobehaviour
    {
        private float prevSandUnloadedOnDumper;
        private float prevRocksUnloadedOnDumper;

        private FilteredSignalEdge flankedUnloadWhileMoving;

        private IDeformableTerrainsOperationsService deformableMeshesOperationService;
        private ISceneryCargoManager sceneryCargoManager;

        private IOrchestrator _orchestrator;

        [Inject]
        private void Inject([InjectOptional] IDeformableTerrainsOperationsService deformableMeshesOperationService,
            IOrchestrator orchestrator)
        {
            this.deformableMeshesOperationService = deformableMeshesOperationService;
            _orchestrator = orchestrator;
            
            enabled = false;
        }

        public override void Init()
        {
            if (deformableMeshesOperationService == null) return;

            flankedUnloadWhileMoving = new FilteredSignalEdge(0.1f, 0.1f);
            flankedUnloadWhileMoving.OnHigh += OnUnloadWhileMovingDetected;
            sceneryCargoManager = deformableMeshesOperationService.GetCargoManager();
            // Seeding both previous values here stops amounts already present at Init from
            // counting as a change on the first frame.
            prevSandUnloadedOnDumper = sceneryCargoManager.SandUnloadedOnDumper;
            prevRocksUnloadedOnDumper = sceneryCargoManager.RocksUnloadedOnDumper;
            enabled = true;
            _initialized = true;
        }

        private void OnUnloadWhileMovingDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            else
            {
                // Exact float inequality, so any change up or down counts; e.g. sand going from
                // 3.0 to 3.2 makes it true for that frame.
                bool unloadWhileMoving =
                    sceneryCargoManager.SandUnloadedOnDumper != prevSandUnloadedOnDumper ||
                    sceneryCargoManager.RocksUnloadedOnDumper != prevRocksUnloadedOnDumper;
                flankedUnloadWhileMoving.Update(unloadWhileMoving);
                // The snapshot is taken after feeding the edge, so each change is seen once; a
                // steady increase keeps the condition true frame after frame.
                prevSandUnloadedOnDumper = sceneryCargoManager.SandUnloadedOnDumper;
                prevRocksUnloadedOnDumper = sceneryCargoManager.RocksUnloadedOnDumper;
            }
        }

        public override bool IsInfringing()
        {
            return flankedUnloadWhileMoving != null && flankedUnloadWhileMoving.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized && flankedUnloadWhileMoving != null)
                flankedUnloadWhileMoving.OnHigh -= OnUnloadWhileMovingDetected;
            base.Dispose();
        }
    }
}
