/*
 * Connects the scene's deformable terrains to the particle Manager and the SceneryCargoManager
 * found under this object. Awake caches both, so it must run before InitializeInScene.
 * InitializeInScene registers every DeformableTerrain and TerrainModifier found in the scene, and
 * only then marks the service ready and raises OnServiceReady. Most other calls forward to the
 * Manager. Tile changes, whether local or from the network, and replayed particle data go out as
 * events for subscribers to act on.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Services.Patterns;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// The mining scene's service: on its prefab are the terrains' particle manager and the
    /// scenery's cargo manager. It registers the scene's deformable terrains and terrain modifiers
    /// with the manager and hands out the cargo manager.
    /// </summary>
    public class DeformableTerrainService : MonoService, IDeformableTerrainsOperationsService
    {
        public class TileModifiedEventArgs : EventArgs
        {
            public int ZoneId { get; }
            public int TileIndex { get; }

            public TileModifiedEventArgs(int zoneId, int tileIndex)
            {
                ZoneId = zoneId;
                TileIndex = tileIndex;
            }
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        public event Action IsVehiclePoolReady;
        public event EventHandler<TileModifiedEventArgs> TileModifiedTerrain;
        public event EventHandler<ParticlesData> Replay_ParticlesModify;

        private Manager _manager;
        private SceneryCargoManager _cargoManager;

        void Awake()
        {
            // GetComponentInChildren also searches this object itself and returns the first match.
            // With no Manager present, every forwarding method below would throw
            // NullReferenceException.
            _manager = GetComponentInChildren<Manager>();
            _cargoManager = GetComponentInChildren<SceneryCargoManager>();
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // FindObjectsOfType finds only active objects that exist now. Terrains or modifiers
            // enabled or spawned later need RegisterTerrain or RegisterTerrainModifier called
            // directly.
            foreach (var terrain in FindObjectsOfType<DeformableTerrain>())
                RegisterTerrain(terrain);
            foreach (var modifier in FindObjectsOfType<TerrainModifier>())
                RegisterTerrainModifier(modifier);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene() { }

        public void FinalizeInScene()
        {
            // This only clears the flag: no terrain is unregistered and no event is raised.
            IsServiceReady = false;
        }

        public ISceneryCargoManager GetCargoManager() => _cargoManager;

        public void RegisterTerrain(DeformableTerrain terrain) => _manager.RegisterTerrain(terrain);
        public void UnregisterTerrain(DeformableTerrain terrain) => _manager.UnregisterTerrain(terrain);
        public void RegisterTerrainModifier(TerrainModifier modifier) => _manager.RegisterTerrainModifier(modifier);
        public void UnregisterTerrainModifier(TerrainModifier modifier) => _manager.UnregisterTerrainModifier(modifier);

        public void RestoreTerrainInitialStatus() => _manager.ResetAllTerrains();

        public void ResetParticlesData()
        {
            for (int i = 0; i < _manager.GetNActiveParticles(); i++)
                _manager.KillParticle(_manager.GetActiveParticle(i));
        }

        /// <summary>
        /// The flag is inverted: true disables the Obi solver, which pauses the particles, and
        /// false enables it again.
        /// </summary>
        public void ParticlesPause(bool enable) => _manager.ObiSolver.enabled = !enable;

        /// <summary>
        /// Raised synchronously with this service as sender; with no subscribers, nothing is
        /// raised.
        /// </summary>
        public void NotifyTileModified(int zoneid, int tileindex) => TileModifiedTerrain?.Invoke(this, new TileModifiedEventArgs(zoneid, tileindex));

        /// <summary>
        /// A tile modified on the other station: told as a local one.
        /// </summary>
        public void NetNotifyMeshTileModified(int zoneid, int tileindex) => NotifyTileModified(zoneid, tileindex);

        public void ApplyReplayMessageDataToParticles(ParticlesData data) => Replay_ParticlesModify?.Invoke(this, data);

        /// <summary>
        /// Always throws NotSupportedException, as SpawnCargoDumper and DisableDumper below do, so
        /// replay terrain data and dumpers cannot go through this service.
        /// </summary>
        public void ApplyReplayMessageDataToTerrain(int zoneID, int[] compressedData) =>
            throw new NotSupportedException("The terrain's height compression is not in the tree");

        public TSTrafficAI SpawnCargoDumper(int laneindex) => throw new NotSupportedException("The scene has no dumper pool");

        public void DisableDumper(object sender) => throw new NotSupportedException("The scene has no dumper pool");
    }
}
