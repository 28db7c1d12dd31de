using UnityEngine;

/// <summary>
/// Represents serialized unload zone's spawned decal's world positions.
/// It is used to sync clients with unload zone decals' data.
/// Unload zones are treated as an object with particle-based settlements enabled.
/// </summary>
public class UnloadZonesStatusData {
    public ZoneData[] zonesData;

    ~UnloadZonesStatusData() {
        zonesData = null;
    }

    /// <summary>
    /// Pairs a zone id with one float; as a struct, array entries are copied by value.
    /// </summary>
    public struct ZoneData {
        public int id;
        public float value;
    }
}
