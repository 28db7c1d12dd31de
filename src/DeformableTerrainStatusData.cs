using UnityEngine;

/// <summary>
/// Represents serialized data for particle based terrains. 
/// Currently contains list of all vertex heights for the terrain.
/// This is done once all settlement current action is completed.
/// Vertixes is compressed using default compression.
/// </summary>
public class DeformableTerrainStatusData {
    /// <summary>
    /// Every vertex height of the terrain, held in compressed form rather than as raw values.
    /// </summary>
    public int[] VertexesCompressed;

    ~DeformableTerrainStatusData() {
        VertexesCompressed = null;
    }
}
