/*
 * Runs coroutines on the MovementEffects Timing scheduler, giving each owner object its own Timing
 * component on this GameObject. That component is created on first use and destroyed by
 * StopAllCoroutines. Start, wait and stop calls all look it up through GetTiming, so callers must
 * pass the same owner object each time.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using TellaDor.Services;
using TellaDor.Utils;
using UnityEngine;

public class CoroutineService : MonoBehaviour, ICoroutineService {
    public string ServiceName {
        get { return "Coroutine Service"; }
    }

    public bool IsServiceReady { get; private set; }

    public event ServiceReady OnServiceReady;

    public event ServiceInitializationFailed OnServiceFailed;

    public void GlobalInitialization() {
        DontDestroyOnLoad(Timing.Instance);
        IsServiceReady = true;
        // The event is raised without a null check, so a listener must subscribe before
        // GlobalInitialization runs.
        OnServiceReady(this);
    }
    
    private Dictionary<object, Timing> timings = new Dictionary<object, Timing>();

    public void CallDelayed(float delay, Action action) {
        // Uses the static Timing rather than an owner's instance, so StopAllCoroutines does not
        // cancel it.
        Timing.CallDelayed(delay, action);
    }

    public IEnumerator<float> StartCoroutine(object owner, IEnumerator<float> coroutine) {
        return StartCoroutine(owner, coroutine, Segment.Update);
    }

    public IEnumerator<float> StartCoroutine(object owner, IEnumerator<float> coroutine, Segment segment) {
        return GetTiming(owner).RunCoroutineOnInstance(coroutine, segment);
    }

    public float WaitUntilDone(object owner, IEnumerator<float> coroutine) {
        var timing = GetTiming(owner);
        return Timing.WaitUntilDone(coroutine, true, timing);
    }

    public void StopCoroutine(object owner, IEnumerator<float> coroutine) {
        GetTiming(owner).KillCoroutineOnInstance(coroutine);
    }

    public void StopAllCoroutines(object owner) {
        var timing = GetTiming(owner);
        // Removing the entry first means a later call for this owner creates a fresh Timing.
        timings.Remove(owner);
        Destroy(timing);
    }

    private Timing GetTiming(object owner) {
        if (!timings.ContainsKey(owner)) timings.Add(owner, gameObject.AddComponent<Timing>());
        return timings[owner];
    }
}
