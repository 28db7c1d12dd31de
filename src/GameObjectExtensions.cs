using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// GameObject helpers.
/// </summary>
public static class GameObjectExtensions
{
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        var component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    /// <summary>
    /// The object is replicated over the network (it carries a NetworkIdentity).
    /// </summary>
    public static bool IsNetGameObject(this GameObject go)
    {
        return go.GetComponent<NetworkIdentity>() != null;
    }

    /// <summary>
    /// A network object that has been spawned at run time, so it has a net id.
    /// </summary>
    public static bool IsRuntimeNetObject(this GameObject go)
    {
        var identity = go.GetComponent<NetworkIdentity>();
        return identity != null && !identity.netId.IsEmpty();
    }

    /// <summary>
    /// The object is recorded and played back by the replay (its identity is registered on it).
    /// </summary>
    public static bool IsReplayObject(this GameObject go)
    {
        var identity = go.GetComponent<TellaDor.Services.Registry.RegistrableIdentity>();
        return identity != null && identity.IsRegistredOnType(TellaDor.Services.Registry.RegistryType.Replay);
    }
}
