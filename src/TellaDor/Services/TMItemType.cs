namespace TellaDor.Services
{
    /// <summary>
    /// The kinds of item the training manager editor places in the scene.
    /// </summary>
    public enum TMItemType
    {
        Asset,
        LogSimAsset,
        Pallet,
        SpawnPoint,
        Trigger
    }
}
