using UnityEngine;

/// <summary>
/// Stores data that gets synced through network for particle based settlements.
/// Used to replicate the snow terrain state on clients.
/// </summary>
public partial class ParticlesData {
    //Contains particle settlement's class data.
    //Settlement-regisered environment object transform data. Futher optimizations could be done by using categories instead of Transform data.
    public TransformDataCompressor.CompressedTransformsData[] transformsData;
    /// <summary>
    /// Stays zero until a value is assigned.
    /// </summary>
    public float timeStamp = 0f;

    /// <summary>
    /// A finalizer runs only when the garbage collector reclaims the instance, never on demand.
    /// </summary>
    ~ParticlesData() {
        transformsData = null;
        positionCorrector = null;
        timeStamp = 0f;
    }
}
