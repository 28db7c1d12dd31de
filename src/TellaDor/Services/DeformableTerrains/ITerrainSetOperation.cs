namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// A change to one sample of a terrain, run on each terrain that shares the sample.
    /// </summary>
    public interface ITerrainSetOperation
    {
        float Execute(DeformableTerrain terrain, ref DeformableTerrain.SizeDataStruct sizes, ref DeformableTerrain.NeighbourDataStruct neighbours, TerrainSetOperationData data);
    }
}
