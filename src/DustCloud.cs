/*
 * Controls the first ParticleSystem found under this object. Init must run first: it caches the
 * system and stops it, and EmitterEnabled then plays or stops it.
 */
using UnityEngine;

public class DustCloud : MonoBehaviour
{
    private ParticleSystem _particleSystem;
    private ParticleSystem.EmissionModule _emitter;
    
    public void Init()
    {
        _particleSystem = GetComponentInChildren<ParticleSystem>();
        _particleSystem.Stop();
    }

    public void EmitterEnabled(bool isVisible)
    {
        if (isVisible) _particleSystem.Play();
        else _particleSystem.Stop();
    }
}
