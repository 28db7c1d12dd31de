/*
 * Implements IDeformableTerrainsOperationsService with two separate sets of members. Explicit
 * interface implementations serve any caller holding the interface, while public members of the
 * same names are reached only through a reference typed as this class. Almost every explicit
 * implementation throws NotImplementedException. The exceptions are OnServiceReady, whose add and
 * remove accept and discard handlers, and UnregisterTerrain, which does nothing. The public side
 * answers a few calls with fixed values, and most of its remaining members throw as well.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;

namespace TellaDor.Services
{
    public class FakeDeformableTerrainsOperationService: IDeformableTerrainsOperationsService
    {
        
        /// <summary>
        /// Reached only through the class type; IService.ServiceName throws instead.
        /// </summary>
        public string ServiceName
        {
            get { return "FakeMiningOperationService"; }
        }

        /// <summary>
        /// Always true through the class type, while IService.IsServiceReady throws.
        /// </summary>
        public bool IsServiceReady
        {
            get { return true; }
        }

        string IService.ServiceName
        {
            get { throw new NotImplementedException(); }
        }

        bool IService.IsServiceReady
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Raised by the public InitializeInScene. Handlers added through IService.OnServiceReady
        /// are discarded and never land here, so only subscribers using the class type are
        /// notified.
        /// </summary>
        public event ServiceReady OnServiceReady;

        /// <summary>
        /// Subscribing or unsubscribing through the class type throws NotSupportedException.
        /// </summary>
        public event Patterns.ServiceInitializationFailed OnServiceFailed
        {
            add { throw new System.NotSupportedException(); }
            remove { throw new System.NotSupportedException(); }
        }

        event Action IDeformableTerrainsOperationsService.IsVehiclePoolReady
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        event EventHandler<DeformableTerrainService.TileModifiedEventArgs> IDeformableTerrainsOperationsService.
            TileModifiedTerrain
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        event EventHandler<ParticlesData> IDeformableTerrainsOperationsService.Replay_ParticlesModify
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Accepts and drops handlers without error, so subscribing through the interface succeeds
        /// but is never notified.
        /// </summary>
        event ServiceReady IService.OnServiceReady
        {
            add { }
            remove { }
        }

        event TellaDor.Services.Patterns.ServiceInitializationFailed IService.OnServiceFailed
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Raises OnServiceReady synchronously; IsServiceReady does not depend on this call.
        /// Callers holding ISceneService get the throwing explicit version instead.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            throw new System.NotImplementedException();
        }

      

        public void OnExerciseEndInScene()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns null here, while the interface version throws.
        /// </summary>
        public ISceneryCargoManager GetCargoManager() { return null; }

        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            throw new System.NotImplementedException();
        }

        public void DisableDumper(object sender)
        {
            throw new System.NotImplementedException();
        }

        public void NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
            throw new System.NotImplementedException();
        }

        public void ApplyNetMessageDataToTerrain(int zoneID, int[] compressedData)
        {
            throw new System.NotImplementedException();
        }

        public void ApplyNetMessageDataToParticles(ParticlesData data)
        {
            throw new System.NotImplementedException();
        }

        public void RestoreTerrainInitialStatus()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Field-like events, separate from the explicit interface events of the same names, whose
        /// add and remove throw.
        /// </summary>
        public event Action IsVehiclePoolReady;

        public event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;

        public void NotifyTileModified(int zoneid, int tileindex)
        {
            throw new System.NotImplementedException();
        }


        public void RegisterTerrain(DeformableTerrain terrain)
        {
            throw new System.NotImplementedException();
        }

        public void UnregisterTerrain(DeformableTerrain terrain)
        {
            throw new System.NotImplementedException();
        }

        public void RegisterTerrainModifier(TerrainModifier modifier)
        {
            throw new System.NotImplementedException();
        }

        public void UnregisterTerrainModifier(TerrainModifier modifier)
        {
            throw new System.NotImplementedException();
        }

        public List<LoadCycle> GetLoadCycles()
        {
            throw new System.NotImplementedException();
        }

        ISceneryCargoManager IDeformableTerrainsOperationsService.GetCargoManager()
        {
            throw new NotImplementedException();
        }

        TSTrafficAI IDeformableTerrainsOperationsService.SpawnCargoDumper(int laneindex)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.DisableDumper(object sender)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ApplyReplayMessageDataToTerrain(int zoneID, int[] compressedData)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ApplyReplayMessageDataToParticles(ParticlesData data)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.RestoreTerrainInitialStatus()
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ResetParticlesData()
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.ParticlesPause(bool enable)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.NotifyTileModified(int zoneid, int tileindex)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.RegisterTerrain(DeformableTerrain terrain)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The only explicit interface method that returns without throwing.
        /// </summary>
        void IDeformableTerrainsOperationsService.UnregisterTerrain(DeformableTerrain terrain)
        {
          
        }

        void IDeformableTerrainsOperationsService.RegisterTerrainModifier(TerrainModifier modifier)
        {
            throw new NotImplementedException();
        }

        void IDeformableTerrainsOperationsService.UnregisterTerrainModifier(TerrainModifier modifier)
        {
            throw new NotImplementedException();
        }

        void ISceneService.InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            throw new NotImplementedException();
        }

        void ISceneService.FinalizeInScene()
        {
            throw new NotImplementedException();
        }

        void ISceneService.OnExerciseEndInScene()
        {
            throw new NotImplementedException();
        }
    }
}
