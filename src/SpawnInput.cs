/*
 * Turns spawn actions into vehicle-spawner requests: eight actions request a spawn at numbers 1 to
 * 8, and two request a spawn at a fixed distance. Input is read only while the spawner service is
 * ready, and Init caches one lambda per number.
 */
using TellaDor.Services;
using Zenject;
using TellaDor;
using TellaDor.Input.Actions;

public class SpawnInput : BasicPIInputProxy
{
    /// <summary>
    /// The sign picks the side: -30 is passed for behind and 50 for in front, so the two distances
    /// are not symmetric.
    /// </summary>
    private const float BehindDistance = -30f;
    private const float InFrontDistance = 50f;

    [Inject]
    private IVehicleSpawnerService _vehicleSpawnerService;

    private System.Action spawnAt1;
    private System.Action spawnAt2;
    private System.Action spawnAt3;
    private System.Action spawnAt4;
    private System.Action spawnAt5;
    private System.Action spawnAt6;
    private System.Action spawnAt7;
    private System.Action spawnAt8;

    protected override void Init()
    {
        spawnAt1 = () => _vehicleSpawnerService.RequestSpawnAt(1);
        spawnAt2 = () => _vehicleSpawnerService.RequestSpawnAt(2);
        spawnAt3 = () => _vehicleSpawnerService.RequestSpawnAt(3);
        spawnAt4 = () => _vehicleSpawnerService.RequestSpawnAt(4);
        spawnAt5 = () => _vehicleSpawnerService.RequestSpawnAt(5);
        spawnAt6 = () => _vehicleSpawnerService.RequestSpawnAt(6);
        spawnAt7 = () => _vehicleSpawnerService.RequestSpawnAt(7);
        spawnAt8 = () => _vehicleSpawnerService.RequestSpawnAt(8);
    }

    protected override bool IsReady()
    {
        return  _vehicleSpawnerService.IsServiceReady;
    }

    protected override void Tick()
    {
        // Each numbered action is checked every frame, so several going down together each send a
        // request.
        CheckInputAndDo((int)Action.SPAWNAT1, spawnAt1);
        CheckInputAndDo((int)Action.SPAWNAT2, spawnAt2);
        CheckInputAndDo((int)Action.SPAWNAT3, spawnAt3);
        CheckInputAndDo((int)Action.SPAWNAT4, spawnAt4);
        CheckInputAndDo((int)Action.SPAWNAT5, spawnAt5);
        CheckInputAndDo((int)Action.SPAWNAT6, spawnAt6);
        CheckInputAndDo((int)Action.SPAWNAT7, spawnAt7);
        CheckInputAndDo((int)Action.SPAWNAT8, spawnAt8);

        CheckInputAndDo((int)Action.INFRONTSPAWNDISTANCE, SpawnInFront);
        CheckInputAndDo((int)Action.BEHINDSPAWNDISTANCE, SpawnBehind);
    }

    /// <summary>
    /// Distance spawns go through NetRequestSpawnAtDistance, while the numbered spawns use
    /// RequestSpawnAt.
    /// </summary>
    private void SpawnBehind()
    {
        _vehicleSpawnerService.NetRequestSpawnAtDistance(BehindDistance);
    }

    private void SpawnInFront()
    {
        _vehicleSpawnerService.NetRequestSpawnAtDistance(InFrontDistance);
    }
}
