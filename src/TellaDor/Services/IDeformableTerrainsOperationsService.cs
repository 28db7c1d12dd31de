/*
 * Contract for the scene service over deformable terrain. Terrains and terrain modifiers register
 * and unregister, and tile changes are reported by zone and tile index, either locally or over the
 * network. Replay data is applied back to terrain and particles. The service also hands out the
 * scenery cargo manager and spawns cargo dumpers by lane.
 */
using System;
using TellaDor.Services.DeformableTerrains;

namespace TellaDor.Services
{
    /// <summary>
    /// The deformable terrains' operations, and the manager of the scenery's cargo.
    /// </summary>
    public interface IDeformableTerrainsOperationsService : ISceneService
    {
        event Action IsVehiclePoolReady;
        event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;
        event EventHandler<ParticlesData> Replay_ParticlesModify;

        ISceneryCargoManager GetCargoManager();
        TSTrafficAI SpawnCargoDumper(int laneindex);
        void DisableDumper(object sender);
        void NetNotifyMeshTileModified(int zoneid, int tileindex);
        void ApplyReplayMessageDataToTerrain(int zoneID, int[] compressedData);
        void ApplyReplayMessageDataToParticles(ParticlesData data);
        void RestoreTerrainInitialStatus();
        void ResetParticlesData();
        void ParticlesPause(bool enable);
        void NotifyTileModified(int zoneid, int tileindex);
        void RegisterTerrain(DeformableTerrain terrain);
        void UnregisterTerrain(DeformableTerrain terrain);
        void RegisterTerrainModifier(TerrainModifier modifier);
        void UnregisterTerrainModifier(TerrainModifier modifier);
    }
}
