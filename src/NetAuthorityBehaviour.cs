using System.Collections;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

/// <summary>
/// Network behaviour that a networked prefab gets when it has what the behaviour syncs. The owner
/// (the one with authority) runs NetUpdate sendRate times a second while connected.
/// </summary>
public abstract class NetAuthorityBehaviour : NetworkBehaviour
{
    /// <summary>
    /// Updates a second of the owner; 0 leaves the sending to the caller.
    /// </summary>
    public float sendRate;

    [InjectOptional]
    protected INetworkService NetService { get; set; }

    /// <summary>
    /// Adds the behaviour to a networked prefab: it stays only where it applies, and then sets up
    /// the object and its own defaults. Returns the behaviour kept, or null.
    /// </summary>
    public static T AddTo<T>(GameObject prefab) where T : NetAuthorityBehaviour
    {
        var behaviour = prefab.AddComponent<T>();
        if (!behaviour.ShouldAddBehaviour())
        {
            DestroyImmediate(behaviour, true);
            return null;
        }
        behaviour.AddBehaviourToGameObject();
        behaviour.DefaultConfiguration();
        return behaviour == null ? null : behaviour;
    }

    protected abstract bool ShouldAddBehaviour();
    protected abstract void AddBehaviourToGameObject();
    protected abstract void DefaultConfiguration();

    protected virtual void NetStart() { }
    protected virtual void NetUpdate() { }

    protected virtual void Start()
    {
        NetStart();
        if (hasAuthority && sendRate > 0)
            StartCoroutine(UpdateIfConnected());
    }

    protected IEnumerator UpdateIfConnected()
    {
        while (true)
        {
            if (hasAuthority && NetService != null && NetService.IsConnected())
                NetUpdate();
            yield return new WaitForSeconds(1f / sendRate);
        }
    }
}
