using System;
using UnityEngine;

/// <summary>
/// Tells its observers of the trigger contacts of the object it sits on, with that object.
/// </summary>
public class RigidBodyObservable : MonoBehaviour
{
    public event Action<Collider, GameObject> OnTriggerEnterObserver;
    public event Action<Collider, GameObject> OnTriggerExitObserver;

    private void OnTriggerEnter(Collider other)
    {
        OnTriggerEnterObserver?.Invoke(other, gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        OnTriggerExitObserver?.Invoke(other, gameObject);
    }
}
