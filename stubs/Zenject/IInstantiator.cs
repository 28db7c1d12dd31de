// Stand-in for Zenject's IInstantiator (own code, not Zenject's): what creates injected objects.
using UnityEngine;

namespace Zenject
{
    public interface IInstantiator
    {
        GameObject InstantiatePrefab(Object prefab);
    }
}
