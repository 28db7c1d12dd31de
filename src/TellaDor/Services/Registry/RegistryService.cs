using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Registry
{
    /// <summary>
    /// The registry: the prefabs whose identity it holds, looked up by their GUID.
    /// </summary>
    public class RegistryService : MonoBehaviour, IRegistryService
    {
        public List<RegistrableIdentity> registrables = new List<RegistrableIdentity>();

        public GameObject GetGameObjectByGUID(string guid, RegistryType type)
        {
            foreach (var registrable in registrables)
            {
                if (registrable != null && registrable.GUID == guid && registrable.IsRegistredOnType(type))
                    return registrable.gameObject;
            }
            return null;
        }
    }
}
