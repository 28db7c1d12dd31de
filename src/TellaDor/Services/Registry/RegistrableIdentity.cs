using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Registry
{
    /// <summary>
    /// The identity of an object of the registry: the GUID of the prefab it was made from, the
    /// registries it is on, and the id of this instance, which a replay restores on the object
    /// it spawns so that ids recorded in the run still name it.
    /// </summary>
    [DisallowMultipleComponent]
    public class RegistrableIdentity : MonoBehaviour
    {
        [SerializeField]
        private string m_GUID;
        public string GUID { get { return m_GUID; } }

        [SerializeField]
        private List<RegistryType> registryTypes = new List<RegistryType>();

        public int InstanceID { get; set; }

        public bool IsRegistredOnType(RegistryType type)
        {
            return registryTypes.Contains(type);
        }

        private void Awake()
        {
            InstanceID = GetInstanceID();
        }
    }
}
