// Stand-in for Enviro's lite sky: its effects holder; renders nothing.
using UnityEngine;

public class EnviroSkyLite : MonoBehaviour
{
    public static EnviroSkyLite instance;
    public GameObject EffectsHolder;
    public EnviroWeather Weather = new EnviroWeather();

    void Awake()
    {
        instance = this;
        if (EffectsHolder == null)
        {
            EffectsHolder = new GameObject("Enviro Effects");
            EffectsHolder.transform.SetParent(transform);
            new GameObject("VFX").transform.SetParent(EffectsHolder.transform);
        }
    }

    /// <summary>
    /// The hour is ignored here, whereas Enviro sets the sky's time of day from it.
    /// </summary>
    public void SetInternalTimeOfDay(float hour) { }
}
