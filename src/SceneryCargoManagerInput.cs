/*
 * Maps dumper actions (empty, and load levels 0 to 100 in steps of 25) to the scenery cargo
 * manager, which is fetched from the deformable-terrain service when that service reports ready.
 */
using TellaDor.Input.Actions;
using TellaDor.Services;
using Zenject;

public class SceneryCargoManagerInput : BasicPIInputProxy
{
    [Inject]
    private IDeformableTerrainsOperationsService deformableMeshesOperationsService;

    private ISceneryCargoManager sceneryCargoManager;
    private bool isReady;

    protected override void Init()
    {
        deformableMeshesOperationsService.OnServiceReady += OnServiceReady;
    }

    private void OnServiceReady(IService service)
    {
        sceneryCargoManager = deformableMeshesOperationsService.GetCargoManager();
        // If the service returns no cargo manager, isReady stays false and Tick never runs, so the
        // method groups in Tick are never formed on a null reference.
        isReady = ObjectUtil.IsNotNull(sceneryCargoManager);
    }

    protected override bool IsReady()
    {
        return isReady;
    }

    protected override void Tick()
    {
        CheckInputAndDo((int)Action.EMPTYDUMPER, sceneryCargoManager.SetDumpersEmptyFromUser);
        CheckInputAndDo((int)Action.LOADLEVEL0, sceneryCargoManager.SetDumpersLoadLevel0);
        CheckInputAndDo((int)Action.LOADLEVEL25, sceneryCargoManager.SetDumpersLoadLevel25);
        CheckInputAndDo((int)Action.LOADLEVEL50, sceneryCargoManager.SetDumpersLoadLevel50);
        CheckInputAndDo((int)Action.LOADLEVEL75, sceneryCargoManager.SetDumpersLoadLevel75);
        CheckInputAndDo((int)Action.LOADLEVEL100, sceneryCargoManager.SetDumpersLoadLevel100);
    }
}
