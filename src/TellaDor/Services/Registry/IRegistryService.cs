using UnityEngine;

namespace TellaDor.Services.Registry
{
    /// <summary>
    /// The registered prefabs by GUID.
    /// </summary>
    public interface IRegistryService
    {
        /// <summary>
        /// The prefab registered on the type under the GUID; null when there is none.
        /// </summary>
        GameObject GetGameObjectByGUID(string guid, RegistryType type);
    }
}
